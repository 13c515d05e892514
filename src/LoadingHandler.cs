/*
 * Shows a singleton loading overlay with a tap-to-start prompt. Start wires the TapToStart button,
 * subscribes to the first-time-play and scene-loaded events, then deactivates the object.
 * ShowLoading() reactivates it, and OnEnable shows the loading text and one of two illustrations.
 * When a scene other than Menu loads, the text switches to the tap prompt. Tapping begins
 * WalkerSpawner when one exists and hides the overlay again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class LoadingHandler : MonoBehaviour
{
    public static LoadingHandler Ins;

    bool firstTimePlay;

    void Awake()
    {
        if (Ins == null)
        {
            Ins = GetComponent<LoadingHandler>();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        EventManager.registerIfNotRegister(Constants.ZCEvent.FirstTimePlay.ToString(), ShowLoadingForFirstTimePlay);

        Transform touchPanel = Utils.FindDeepChild(transform, "TapToStart");
        if (touchPanel != null)
        {
            touchPanel.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (WalkerSpawner.Ins != null)
                    WalkerSpawner.Ins.Begin();

                gameObject.SetActive(false);
            });
        }

        EventManager.registerIfNotRegister(Constants.ZCEvent.OnSceneLoaded.ToString(), OnSceneLoaded);

        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        ShowLoading(true);

        // Integer Range excludes the upper bound, so rand is 0 or 1 and each picture shows half
        // the time. The first-play flag is cleared on use, so it forces HandGesture for one enable
        // only.
        int rand = UnityEngine.Random.Range(0, 2);
        if (firstTimePlay)
        {
            firstTimePlay = false;
            rand = 1;
        }
        Utils.FindDeepChild(transform, "HandGesture").gameObject.SetActive(rand == 1);
        Utils.FindDeepChild(transform, "ZombieSquad").gameObject.SetActive(rand == 0);
    }
    void ShowLoading(bool isLoading)
    {
        Utils.FindDeepChild(transform, "TxtTouchAnyWhere").gameObject.SetActive(!isLoading);
        Utils.FindDeepChild(transform, "TxtLoading").gameObject.SetActive(isLoading);
    }

    void OnSceneLoaded(object data)
    {
        // The event payload must be a Scene. Loading Menu leaves the loading text up, and any
        // other scene swaps it for the tap prompt.
        if (((Scene)data).name != "Menu")
        {
            ShowLoading(false);
        }
    }

    void ShowLoadingForFirstTimePlay(object data)
    {
        firstTimePlay = true;
    }

    void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.OnSceneLoaded.ToString(), OnSceneLoaded);
        EventManager.removeListener(Constants.ZCEvent.FirstTimePlay.ToString(), ShowLoadingForFirstTimePlay);
    }

    internal void ShowLoading()
    {
        gameObject.SetActive(true);
    }
}
