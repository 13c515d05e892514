using UnityEngine;
using UnityEngine.UI;
using static Constants;

/// <summary>
/// A level button on the world map; level -1 is the entry of the massacre replays.
/// </summary>
public class LevelChoose : MonoBehaviour
{
    public void Init(int level)
    {
        GetComponent<CText>().SetText(level > 0 ? "Mission " + level : "Massacre");
        GetComponent<Button>().onClick.AddListener(() =>
        {
            if (level > 0)
                EventManager.fire(ZCEvent.OnChooseLevel.ToString(), level);
            else
                Controller.Ins.ShowScreen("Massacre");
        });
    }
}
