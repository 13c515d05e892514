using System;
using UnityEngine;

/// <summary>
/// A message with an OK button.
/// </summary>
public class DialogOK : MonoBehaviour
{
    public void SetText(string format, params string[] args)
    {
        throw new NotImplementedException();
    }
}
