/*
 * Builds the world map hub and runs the once-per-session daily login check before wiring every
 * menu button. Start updates the login streak in PlayerSave, places a LevelChoose entry on the map
 * for each mission, and hooks buttons that mostly just fire EventManager events for other code to
 * handle. A repeating Invoke refreshes the training counter every second, and the OnOneSecond
 * event drives the sale countdown. OnEnable refreshes the bouncing badge icons on the quest,
 * achievement and coupon buttons and queues the next popup. Event listeners are registered in
 * Start or OnEnable and removed in OnDestroy or OnDisable to match.
 */
using System;
using static Constants;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;


public class WorldMapScene : MonoBehaviour
{

	/// <summary>
	/// Static, so it outlives this scene object and is only cleared in Start; the login check then
	/// runs just once per app session. If the tutorial is available at Start it stays true, and the
	/// check runs on a later visit.
	/// </summary>
	private static bool processDailyLogin = true;
	/// <summary>
	/// Kept as a field because the sale event handlers hide it after Start has finished.
	/// </summary>
	private Button btnSale;

	private void Start()
	{
		if (processDailyLogin && !TutorialHandler.Ins.IsTutorialAvailable())
		{
			processDailyLogin = false;
			// Yesterday's day number; a saved last login equal to it means the days are
			// consecutive.
			var currentDay = Utils.GetCurrentDayOfYear() - 1;
			currentDay = TesterComp.Ins.ForceShowDialogDailyBonus(currentDay, PlayerSave.Ins.LastLoginDay);
			// Three outcomes: last login yesterday grows the streak, last login today leaves it
			// alone, and any other day resets it to 1. For example, with 7 bonus entries and a
			// streak of 7, logging in the next day gives 8, which is above 7, so it wraps to 1.
			if (PlayerSave.Ins.LastLoginDay == currentDay) //login in consecutively
			{
				PlayerSave.Ins.LoginStreak++;

				var numberOfDailyBonus = Configurator.Ins.GetDailyBonusCfg().Count;
				if (PlayerSave.Ins.LoginStreak > numberOfDailyBonus) //restart dailybonus, cause its always last number item of list dailybonue
				{
					PlayerSave.Ins.LoginStreak = 1;
				}
			}
			else if (PlayerSave.Ins.LastLoginDay != Utils.GetCurrentDayOfYear()) //they skip some days
			{
				PlayerSave.Ins.LoginStreak = 1;
			}
			// Checked before LastLoginDay is overwritten below, since that write would make the
			// test always false.
			if (PlayerSave.Ins.LastLoginDay != Utils.GetCurrentDayOfYear()) //only show one time a day
			{
				DialogMan.Ins.CreateDialogDailyLogin();
			}
		
			PlayerSave.Ins.LastLoginDay = Utils.GetCurrentDayOfYear();
			PlayerSave.Ins.Save();

			TopMenu.Ins.UpdateView();
		}
		
		ShowMission();
		Utils.FindDeepChild(transform, "btnWeaponShop").GetComponent<Button>().onClick.AddListener(() =>
		{
			EventManager.fire(ZCEvent.UI_Click_WeaponShop.ToString(), null);
		});

		Utils.FindDeepChild(transform, "btnStore").GetComponent<Button>().onClick.AddListener(() =>
		{
			EventManager.fire(ZCEvent.UI_ToStoreScene.ToString(), "gold");
		});

		Utils.FindDeepChild(transform, "btnMainBase").GetComponent<Button>().onClick.AddListener(() =>
		{
			EventManager.fire(ZCEvent.UI_ToMainBase.ToString(), null);
		});
		Utils.FindDeepChild(transform, "btnMainBaseDefense").GetComponent<Button>().onClick.AddListener(() =>
		{
			EventManager.fire(ZCEvent.UI_ToMainBaseDefense.ToString(), null);
		});


		var btnQuest = Utils.FindDeepChild(transform, "btnQuest").GetComponent<Button>();
		btnQuest.onClick.AddListener(() =>
		{
			EventManager.fire(ZCEvent.UI_ToQuestScene.ToString(), null);
		});

		var btnTraining = Utils.FindDeepChild(transform, "btnTraining").GetComponent<Button>();
		btnTraining.onClick.AddListener(() =>
		{
			EventManager.fire(ZCEvent.UI_ToTraining.ToString(), null);
		});
		// Starts a one-second refresh cycle; UpdateTrainingCount schedules itself again each time
		// it runs.
		Invoke("UpdateTrainingCount", 1);


		var btnAchievement = Utils.FindDeepChild(transform, "btnArchievement").GetComponent<Button>();
		btnAchievement.onClick.AddListener(() =>
		{
			EventManager.fire(ZCEvent.ToArchievement.ToString(), null);
		});

		var btnCoupon = Utils.FindDeepChild(transform, "btnCoupon").GetComponent<Button>();
		btnCoupon.onClick.AddListener(() =>
		{
			EventManager.fire(ZCEvent.ToCouponScene.ToString(), null);
		});

		Utils.FindDeepChild(transform, "btnInviteFriend").GetComponent<Button>().onClick.AddListener(() =>
		{
			EventManager.fire(ZCEvent.ToInviteFriendScene.ToString(), null);
		});

		var btnEventSample = Utils.FindDeepChild(transform, "btnEvent").GetComponent<Button>();
		// Hidden here, so its listener only runs if something later shows the button.
		btnEventSample.gameObject.SetActive(false);
		btnEventSample.onClick.AddListener(() =>
		{
			DialogMan.Ins.CreateDialogFirstTimeCharge();
		});

		Utils.FindDeepChild(transform, "btnTest").GetComponent<Button>().onClick.AddListener(() =>
		{
			EventManager.fire(ZCEvent.TestEvent.ToString(), null);
		});

		var btnDailyLogin = Utils.FindDeepChild(transform, "btnDailyLogin").GetComponent<Button>();
		btnDailyLogin.onClick.AddListener(() =>
		{
			DialogMan.Ins.CreateDialogDailyLogin();
		});

		var btnQuickPlay = Utils.FindDeepChild(transform, "btnQuickPlay").GetComponent<Button>();
		btnQuickPlay.onClick.AddListener(() =>
		{
			var listMissionIdxToShow = GameUtils.Ins.GetListMissionIdxToShow();
			if (listMissionIdxToShow.Count > 0)
			{
				// Mission indices are zero-based and levels are one-based, so index 0 plays level
				// 1. An empty list makes the click do nothing.
				var level = listMissionIdxToShow[0] + 1;
				//make it shorter
				level = TesterComp.Ins.MakeQuickPlayLevel(level);
				Controller.Ins.SetChooseMapLevel(level);
				EventManager.fire(ZCEvent.OnQuickPlay.ToString(), level);
			}
		});

		//btn Sale
		btnSale = Utils.FindDeepChild(transform, "btnSale").GetComponent<Button>();
		// The sale button is shown only while the sale is running. OnOneSecond and
		// OnboughtSaleOffTesla hide it again later.
		if (Controller.Ins.IsTeslaSaleAvailable())
		{
			btnSale.gameObject.SetActive(true);
			btnSale.onClick.AddListener(() =>
			{
				DialogMan.Ins.CreateDialogSaleOff();
			});
			var fx = Utils.FindDeepChild(transform, "SaleFx").gameObject;
			Fx.SetBounceRepeat(fx, 1.1f, 0.15f, 2);
		}
		else
		{
			btnSale.gameObject.SetActive(false);
		}

		var desigerToolBox = Utils.FindDeepChild(transform, "DesignerToolBox");
		// Hidden by default and only shown when TesterComp allows the designer tools.
		desigerToolBox.gameObject.SetActive(false);
		if (TesterComp.Ins.IsShowDesignerTooBox())
		{
			desigerToolBox.gameObject.SetActive(true);
			var btnPlay = Utils.FindDeepChild(desigerToolBox, "btnPlay").GetComponent<Button>();
			btnPlay.onClick.AddListener(() =>
			{
				var inputLevel = Utils.FindDeepChild(desigerToolBox, "LevelNum").GetComponent<Text>();
				var text = inputLevel.text;
				// Empty text is skipped, but any other text must parse as an int or int.Parse
				// throws.
				if (text != string.Empty)
				{
					var level = int.Parse(text);
					EventManager.fire(ZCEvent.OnChooseLevel.ToString(), level);
				}
			});
			var btnResetData = Utils.FindDeepChild(desigerToolBox, "btnResetData").GetComponent<Button>();
			btnResetData.onClick.AddListener(() =>
			{
				PlayerSave.Ins.Reset();
			});

			var btnAddMoney = Utils.FindDeepChild(desigerToolBox, "btnAddMoney").GetComponent<Button>();
			btnAddMoney.onClick.AddListener(() =>
			{
				Controller.Ins.AddMoney();
			});
			var btnShowDebug = Utils.FindDeepChild(desigerToolBox, "btnShowDebug").GetComponent<Button>();
			btnShowDebug.onClick.AddListener(() =>
			{
				ZDebug.Ins.Show();
			});
		}

		if (!TutorialHandler.Ins.IsTutorialAvailable())
		{
			if (!Controller.Ins.showedFirstTimeChargePromotion && !PlayerSave.Ins.ChargedFirstTime)
			{
			}
			// Opens the sale dialog automatically and records on Controller that this popup has
			// been shown.
			if (Controller.Ins.CanPopupTeslaSale())
			{

				DialogMan.Ins.CreateDialogSaleOff();
				Controller.Ins.showedPopupTeslaSale = true;
			}
		}

		if (TutorialHandler.Ins.IsTutorialAvailable())
		{
			EventManager.fire(ZCEvent.FirstTimePlay.ToString(),null);
		}

		// Both are removed in OnDestroy. Using registerIfNotRegister avoids adding a second copy
		// of the same handler.
		EventManager.registerIfNotRegister(ZCEvent.OnOneSecond.ToString(), OnOneSecond);
		EventManager.registerIfNotRegister(ZCEvent.OnboughtSaleOffTesla.ToString(), OnboughtSaleOffTesla);
	}

	void OnboughtSaleOffTesla(object obj)
	{
		btnSale.gameObject.SetActive(false);
	}


	/// <summary>
	/// Fired once per second. It shows the time left as period minus the seconds since the sale
	/// started. For example, a period of 86400 with 3661 seconds gone leaves 82739, which shows as
	/// 22 : 58 : 59.
	/// </summary>
	private void OnOneSecond(object obj)
	{
		if (Controller.Ins.IsTeslaSaleAvailable())
		{
			var perio = Configurator.Ins.GetMaxSaleOffTeslaTimeInSeconds();
			var timeLapse = Utils.GetSecondSineEpoch() - PlayerSave.Ins.TimeStartToSaleOffTesla;
			var maintainTime = perio - timeLapse;
			var timeSpan = new TimeSpan(0, 0, maintainTime);
			var saleTime = Utils.FindDeepChild(transform, "SaleTime");
			var atext = saleTime.GetComponent<CText>();
			atext.SetText(Utils.PaddingZero(timeSpan.Hours, 2) + " : " + Utils.PaddingZero(timeSpan.Minutes, 2) + " : " + Utils.PaddingZero(timeSpan.Seconds, 2));
		}
		else
		{
			btnSale.gameObject.SetActive(false);
		}
	}

	private void OnDestroy()
	{
		EventManager.removeListener(ZCEvent.OnOneSecond.ToString(), OnOneSecond);
		EventManager.removeListener(ZCEvent.OnboughtSaleOffTesla.ToString(), OnboughtSaleOffTesla);
	}

	/// <summary>
	/// Runs each time the map becomes active, so the badges reflect claims made on other screens.
	/// Each badge's tweens are cancelled first so bounce loops do not pile up.
	/// </summary>
	private void OnEnable()
	{
		var btnQuest = Utils.FindDeepChild(transform, "btnQuest").GetComponent<Button>();
		var exclamationMarkQuest = Utils.FindDeepChild(btnQuest.transform, "ExclamationMark").gameObject;
		LeanTween.cancel(exclamationMarkQuest);
		if (IsQuestRedDotAvailable())
		{
			exclamationMarkQuest.SetActive(true);
			BounceExclamationMark(exclamationMarkQuest);
		}
		else
		{
			exclamationMarkQuest.SetActive(false);
		}
		var btnArchievement = Utils.FindDeepChild(transform, "btnArchievement").GetComponent<Button>();
		var exclamationMarkArchievement = Utils.FindDeepChild(btnArchievement.transform, "ExclamationMark").gameObject;
		LeanTween.cancel(exclamationMarkArchievement);
		if (IsArchievementRedDotAvailable())
		{
			exclamationMarkArchievement.SetActive(true);
			BounceExclamationMark(exclamationMarkArchievement);
		}
		else
		{
			exclamationMarkArchievement.SetActive(false);
		}
		var btnCoupon = Utils.FindDeepChild(transform, "btnCoupon").GetComponent<Button>();
		var exclamationMarkCoupon = Utils.FindDeepChild(btnCoupon.transform, "btnCouponExclamationMark").gameObject;
		LeanTween.cancel(exclamationMarkCoupon);
		if (IsCouponRedDotAvailable())
		{
			exclamationMarkCoupon.SetActive(true);
			BounceExclamationMark(exclamationMarkCoupon);
		}
		else
		{
			exclamationMarkCoupon.SetActive(false);
		}

		// Paired with the removal in OnDisable, so rank-up dialogs appear only while the map is
		// active.
		EventManager.registerIfNotRegister(ZCEvent.RankUp.ToString(), ShowRankUp);
		// After half a second, applies any remote settings that have arrived and then clears the
		// flag, so the same data is applied only once.
		Invoker.invoke(() =>
		{
			if(ZCRemoteSettings.Ins != null && ZCRemoteSettings.Ins.IsDataAvailable())
			{
				Controller.Ins.UpdateRemoteData();
				ZCRemoteSettings.Ins.SetDataAvailable(false);
			}
		}, 0.5f);
		// The next queued popup is requested only when no dialog is already open.
		Invoker.invoke(() =>
		{
			if (!DialogMan.Ins.IsPopupActive())
			{
				EventManager.fire(ZCEvent.NextPopup.ToString(), null);
			}
			
		}, 0.5f);
	}

	private void OnDisable()
	{
		EventManager.removeListener(ZCEvent.RankUp.ToString(), ShowRankUp);
	}

	void ShowRankUp(object data)
	{
		// The event payload must be a boxed int, otherwise the cast throws.
		var curRank = (int)data;
		var dialogOK = DialogMan.Ins.CreateOKDialog();
		dialogOK.SetText("Congratulation you have reached rank {0}", curRank + "");
	}

	/// <summary>
	/// Bounces the object and schedules itself again every two seconds for as long as the object is
	/// active. The delayed call is tied to the object, so LeanTween.cancel on it in OnEnable stops
	/// the loop.
	/// </summary>
	void BounceExclamationMark(GameObject go)
	{
		if(go == null || !go.activeSelf)return;
		Fx.SetBounce(go);
		LeanTween.delayedCall(go, 2, () =>
	   {
		   BounceExclamationMark(go);
	   });
	}

	void ShowMission()
	{
		// Each index places one LevelChoose under the map's "P_" + mapName node, started with the
		// one-based level.
		var listMissionIdxToShow = GameUtils.Ins.GetListMissionIdxToShow();
		foreach (int missionIdx in listMissionIdxToShow)
		{
			var map = Configurator.Ins.GetMapData(missionIdx + 1);
			var mapName = map.mapName;
			var pParent = Utils.FindDeepChild(transform, "P_" + mapName);
			var levelChoose = Instantiate(ResourceLoader.Ins.GetMiscResource(ZCResName.LevelChoose.ToString()) as GameObject).GetComponent<LevelChoose>();
			levelChoose.Init(missionIdx + 1);
			levelChoose.transform.SetParent(pParent);
			levelChoose.transform.localScale = Vector3.one;
			levelChoose.transform.position = Vector3.zero;
			// Setting the world position and then the local position leaves the entry 26 units
			// below its parent's pivot.
			levelChoose.GetComponent<RectTransform>().localPosition = new Vector3(0f, -26f, 0f);
		}
		// An extra entry started with -1 goes under P_Massacre once at least one mission is
		// finished.
		if (PlayerSave.Ins.GetListFinishedMissionIdx().Count > 0)
		{
			var pMassacre = Utils.FindDeepChild(transform, "P_Massacre");
			var levelChoose = Instantiate(ResourceLoader.Ins.GetMiscResource(ZCResName.LevelChoose.ToString()) as GameObject).GetComponent<LevelChoose>();
			levelChoose.Init(-1);
			levelChoose.transform.SetParent(pMassacre);
			levelChoose.transform.localScale = Vector3.one;
			levelChoose.transform.position = Vector3.zero;
			levelChoose.GetComponent<RectTransform>().localPosition = new Vector3(0f, -26f, 0f);
		}

	}

	void UpdateTrainingCount()
	{
		// Unity's overloaded null check is true once the object is destroyed, which ends the
		// repeating Invoke chain.
		if (this == null)
		{
			return;
		}
		// Remaining training count is the configured maximum minus the milestones already
		// recorded.
		var count = Configurator.Ins.GetMaxTrainingCount() - PlayerSave.Ins.GetListTrainingMileStone().Count;
		Utils.FindDeepChild(transform, "TrainingCount").GetComponent<CText>().SetText(count + "",false);
		Invoke("UpdateTrainingCount", 1);
	}


	/// <summary>
	/// True as soon as any player quest is finished but not yet claimed.
	/// </summary>
	bool IsQuestRedDotAvailable()
	{
		var listQuests = MissionHandler.Ins.GetPlayerQuest();
		foreach (var quest in listQuests)
		{
			if (GameUtils.Ins.IsQuestFinishedButNotClaimed(quest))
			{
				return true;
			}
		}
		return false;
	}

	bool IsArchievementRedDotAvailable()
	{
		var listCfg = Configurator.Ins.GetListArchievementCfg();
		foreach (var cfg in listCfg)
		{
			if (GameUtils.Ins.IsArchievementCompleteAndNotClaimed(cfg))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Adds up the amounts of all coupon items; an empty list or all-zero amounts leaves the badge
	/// hidden.
	/// </summary>
	bool IsCouponRedDotAvailable()
	{
		var listCoupon = GameUtils.Ins.GetListPlayerCouponItems();
		int sum = 0;
		foreach (var item in listCoupon)
		{
			sum += item.amount;
		}
		return sum > 0;
	}
}
