/*
 * Drives one map-choice button on the setup screen. On enable, it reads its GameObject name as a
 * background area, decides whether that area is unlocked for the current champion, and sets the
 * portrait and label. A click on an unlocked button passes the area to the map buttons controller;
 * a locked one shows the confirm-message popup. While enabled, it re-localizes its label on
 * language change.
 */
using UnityEngine;
using System;

public class SetupScreenSetUpMapButtonBehavior : MonoBehaviour
{
	Transform myTransform;
	UISprite portrait;
	UILabel text;
	UISprite frame;
	UILabel messageText;
	Enums.BackgroundAreas area;
	Enums.BossType bossToUnlock;
	bool isUnlocked;
	
	void OnEnable()
	{
		myTransform = transform;
		portrait = myTransform.Find("portrait").GetComponent<UISprite>();
		text = myTransform.Find("text").GetComponent<UILabel>();
		frame = myTransform.Find("frame").GetComponent<UISprite>();
		messageText = PopupCollection.instance.confirmMessagePopup.transform.FindChildRecursive("text").GetComponent<UILabel>();
		
		string areaString = myTransform.name;
		// Enum.Parse throws if the object name is not an exact member name.
		area = (Enums.BackgroundAreas)Enum.Parse(typeof(Enums.BackgroundAreas), areaString);
		
		if(ChampionManager.instance.currentBaseChampion != Enums.BasePlayableChampions.Urf)
		{
			// This cast relies on BossType and BackgroundAreas sharing underlying values.
			bossToUnlock = (Enums.BossType)area;
			isUnlocked = true;
			
			if(bossToUnlock != Enums.BossType.None && DebugData.AreLevelsUnlocked == false )
			{
				// For example, boss X and champion Y give "numXVictoriesAsY"; one win unlocks the
				// area.
				string statisticToCheck = string.Format("num{0}VictoriesAs{1}", new string[]
					{
						bossToUnlock.ToString(),
						ChampionManager.instance.currentBaseChampion.ToString()
					});
				
				isUnlocked = StatisticsManager.GetStatistic(statisticToCheck) >= 1;
			}
		}
		else
		{
			// The Urf champion can only pick SummonersRift.
			isUnlocked = area == Enums.BackgroundAreas.SummonersRift;
		}
				
		if(isUnlocked)
		{
			portrait.spriteName = string.Format("map-portrait-{0}", area.ToString().ToLower());
			text.text = Localization.Get(string.Format("{0} button", area.ToString().ToLower()));
		}
		else
		{
			// A locked button shows the portrait of the next boss in enum order.
			Enums.BossType nextLockedBoss = bossToUnlock + 1;
			portrait.spriteName = string.Format("map-portrait-{0}", nextLockedBoss.ToString().ToLower());
			text.text = Localization.Get("mapscreen locked button");
		}
		
		// OnDisable removes this handler, so a disabled button is not updated.
		SelectLanguageButtonBehavior.OnLanguageChange += ResetText;
	}
	
	void OnDisable()
	{
		SelectLanguageButtonBehavior.OnLanguageChange -= ResetText;
	}
	
	void OnClick()
	{
		BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND);
		
		if(isUnlocked)
		{
			SetupScreenSetMapButtonsBehavior.instance.SetArea(true, area);
		}
		else
		{
			messageText.text = Localization.Get("unlockpreviouslevel popup");
				
			PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.ConfirmMessage;
		}
	}
	
	public void SetFrameHighlighted(bool highlighted = true)
	{
		// The result is "map-frame-highlighted" or plain "map-frame".
		frame.spriteName = string.Format("map-frame{0}", new string[]
			{
				highlighted ? "-highlighted" : string.Empty
			});
	}

	void ResetText()
	{
		if(isUnlocked)
		{
			text.text = Localization.Get(string.Format("{0} button", new string[]
				{
					area.ToString().ToLower()
				}));
		}
		else
		{
			text.text = Localization.Get("mapscreen locked button");
		}
	}
}
