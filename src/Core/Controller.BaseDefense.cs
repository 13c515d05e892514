using UnityEngine.SceneManagement;
using static Constants;

/// <summary>
/// The Controller's base defence part: the world map's base defence button loads its scene behind the loading
/// screen, and the player there is armed with the two equipped guns, as in a mission.
/// </summary>
public partial class Controller
{
    private const string baseDefenseScene = "MainBaseDefense";

    void InitBaseDefense()
    {
        EventManager.registerIfNotRegister(ZCEvent.UI_ToMainBaseDefense.ToString(), data =>
        {
            LoadingHandler.Ins.ShowLoading();
            SceneManager.LoadScene(baseDefenseScene);
        });
        SceneManager.sceneLoaded -= OnBaseDefenseLoaded;
        SceneManager.sceneLoaded += OnBaseDefenseLoaded;
    }

    static void OnBaseDefenseLoaded(Scene scene, LoadSceneMode mode)
    {
        if (Ins != null && scene.name == baseDefenseScene)
            ArmPlayer();
    }
}
