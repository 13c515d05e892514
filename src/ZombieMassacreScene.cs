/*
 * Lists finished missions for replay at reduced rewards and limits replays per day. Each time the
 * screen is enabled, it resets the saved daily counts if the day has changed. It then rebuilds one
 * MissionItem per finished mission from a cloned map config.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZombieMassacreScene : MonoBehaviour {
	public Transform missionItemContainer;
	/// <summary>
	/// Replays pay this fraction of each reward, with a minimum of 1.
	/// </summary>
	float redoRewardRatio = 0.2f;
	private void OnEnable()
	{
		ResetRedoMission();
		foreach (Transform childTransform in missionItemContainer)
		{
			Destroy(childTransform.gameObject);
		}
		Object missionItemResource = ResourceLoader.Ins.Load<Object>("UI/MissionItem", true);
		var listMissionIdxToShow = PlayerSave.Ins.GetListFinishedMissionIdx();
		for (int i = 0; i < listMissionIdxToShow.Count; i++)
		{
			int missionIdx = listMissionIdxToShow[i];
			var missionItemGO = (Instantiate(missionItemResource) as GameObject);
			missionItemGO.transform.SetParent(missionItemContainer);
			missionItemGO.transform.localScale = Vector3.one;
			missionItemGO.transform.localPosition = Vector3.zero;
			// The clone lets the reduced rewards be set without changing the shared config map.
			var map = Configurator.Ins.GetMapData(missionIdx+1).Clone() as MapDataParser.Map;
			var redoData = PlayerSave.Ins.GetOrCreateMissionRedoData(missionIdx + 1);
			// For example, 47 exp times 0.2 is 9.4, which truncates to 9. A reward of 3 gives 0.6,
			// which truncates to 0 and is raised to 1.
			map.reward.exp = Mathf.Max((int)(Configurator.Ins.GetMapData(missionIdx + 1).reward.exp * redoRewardRatio),1);
			map.reward.dollar = Mathf.Max((int)(Configurator.Ins.GetMapData(missionIdx + 1).reward.dollar * redoRewardRatio),1);
			map.reward.gold = Mathf.Max((int)(Configurator.Ins.GetMapData(missionIdx + 1).reward.gold * redoRewardRatio),1);
			SetMissionItemValue(missionItemGO.transform, map, redoData);
		}
	}

	void ResetRedoMission()
	{
		int curDay = Utils.GetCurrentDayOfYear();
		// Any other day than the saved one resets the counters, New Year's too.
		if(curDay != PlayerSave.Ins.LastRedoMissionDay)
		{
			foreach(var redoData in PlayerSave.Ins.ListMissionRedoData)
			{
				// Only counters above zero are set back to 0. The save is scheduled through
				// Controller rather than written immediately.
				if (redoData.doTime > 0)
				{
					redoData.doTime = 0;
				}
			}
			PlayerSave.Ins.LastRedoMissionDay = curDay;
			Controller.Ins.SchedulePlayerSave();
		}
	}

	void SetMissionItemValue(Transform missionItemGO, MapDataParser.Map map, PlayerSave.MissionRedoData redoData)
	{
		//btn Go
		var btn = Utils.FindDeepChild(missionItemGO, "btnGo").GetComponent<Button>();
		// Three or more replays today disable the button. Otherwise, the click selects the cloned
		// map with its reduced rewards.
		if(redoData.doTime >= 3)
		{
			btn.interactable = false;
		}
		else
		{
			btn.onClick.AddListener(() =>
			{
				Controller.Ins.SetChooseMap(map);
				EventManager.fire(Constants.ZCEvent.OnChooseLevel.ToString(), null);
			});
		}
		Utils.FindDeepChild(missionItemGO, "Mission").GetComponent<CText>().SetText("Mission : " + map.level);
		Utils.FindDeepChild(missionItemGO, "Title").GetComponent<CText>().SetText(map.mapDesc);
		var t_priceDollar = Utils.FindDeepChild(missionItemGO, "PriceDollar");
		Utils.FindDeepChild(t_priceDollar, "Amount").GetComponent<CText>().SetText(map.reward.dollar + "");
		var t_priceGold = Utils.FindDeepChild(missionItemGO, "PriceGold");
		Utils.FindDeepChild(t_priceGold, "Amount").GetComponent<CText>().SetText(map.reward.gold + "");
	

		int curTime = redoData.doTime;
		int count = 0;
		var skullContainer = Utils.FindDeepChild(missionItemGO, "YelloSkullContainer").transform;
		// Turns on the first doTime skull icons and leaves the rest in the state the prefab gave
		// them.
		foreach (Transform skull in skullContainer)
		{
			if (count < curTime)
			{
				skull.gameObject.SetActive(true);
				count++;
			}
			else
			{
				break;
			}
		}
	}
}
