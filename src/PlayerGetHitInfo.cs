/*
 * Carries one hit on the player: which zombie dealt it, the damage, a target name and optional
 * tagged data.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerGetHitInfo
{
	public Constants.ZCZombie zombie;
	public float dmg; 
	private Dictionary<string, object> tagData;
	public string targetName;

	public PlayerGetHitInfo()
	{
	}

	public void PutTag(string key, object data)
	{
		// The dictionary is created on the first tag, and a repeated key makes Add throw.
		if (this.tagData == null)
		{
			this.tagData = new Dictionary<string, object>(); 
		}
		this.tagData.Add(key, data);
	}

	public bool HaveTagData()
	{
		return this.tagData != null;
	}
}
