using UnityEngine.SceneManagement;
using static Constants;

/// <summary>
/// The Controller's base defence part: the world map's base defence button loads its scene.
/// </summary>
public partial class Controller
{
    void InitBaseDefense()
    {
        EventManager.registerIfNotRegister(ZCEvent.UI_ToMainBaseDefense.ToString(), data => SceneManager.LoadScene("MainBaseDefense"));
    }
}
