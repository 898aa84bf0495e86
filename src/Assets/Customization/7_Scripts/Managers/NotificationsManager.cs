/*
 * Shows queued notifications one at a time on a card found in the current scene.
 * AddNewNotification appends to the queue and enables the component. Enabling registers SoftUpdate
 * with SoftPauseScript for both soft update and soft pause, so the queue keeps moving while the
 * game is paused. SoftUpdate shows the head of the queue once, then waits until
 * DequeueNotificationQueue removes it and clears the in-progress flag. When the queue is empty the
 * component disables itself, which unregisters both handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public class NotificationsManager : MonoBehaviour 
{
	private struct Notification
	{
		private string icon;
		private string title;
		private Enums.NotificationType type;

		public Notification(string _icon, string _title, Enums.NotificationType _type)
		{
			icon = _icon;
			title = _title;
			type = _type;
		}
		public string Icon
		{
			get { return icon; }
			set { icon = value; }
		}
		public string Title
		{
			get { return title; }
			set { title = value; }
		}
		public Enums.NotificationType Type
		{
			get { return type; }
			set { type = value; }
		}
	}

	private static NotificationsManager mInstance;
	public static NotificationsManager instance
	{
		get { return mInstance; }
	}

	private List<Notification> notificationsInQueue;
	private bool notificationInProgress;

	private UISprite iconSprite;
	private UILabel titleText;
	private UILabel descriptionText;
	private NotificationCardTweenBehavior cardTween;

	private void Awake()
	{
		// Runs the same card lookup and queue setup at startup as after a level load.
		OnLevelWasLoaded(0);
	}

	private void OnLevelWasLoaded(int level)
	{
		// If the card is missing from the scene, the previously cached references are kept.
		GameObject card = GameObject.Find("notification complete card");
		if(card != null)
		{
			iconSprite = card.transform.Find("icon").GetComponent<UISprite>();
			titleText = card.transform.Find("title").GetComponent<UILabel>();
			descriptionText = card.transform.Find("description").GetComponent<UILabel>();
			cardTween = card.GetComponent<NotificationCardTweenBehavior>();
		}

		// Every level load replaces the queue, so notifications still pending are dropped.
		notificationsInQueue = new List<Notification>();
		// Only the first manager to run this becomes the static instance.
		if(mInstance == null)
		{
			mInstance = this;
		}
	}

	private void OnEnable()
	{
		notificationInProgress = false;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}
	
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}

	/// <summary>
	/// The same method serves both update types, so notifications appear whether or not the game is
	/// soft-paused.
	/// </summary>
	private void SoftUpdate(GameObject dispatcher)
	{
		if(notificationsInQueue.Count > 0)
		{
			if(!notificationInProgress)
			{
				Notification notification = notificationsInQueue[0];

				iconSprite.spriteName = notification.Icon;
				titleText.text = notification.Title;
				// The localization key is built from the lowercased type, for example Achievement
				// gives "notification achievement".
				descriptionText.text = Localization.Get(string.Format("notification {0}",notification.Type.ToString().ToLower()));

				cardTween.enabled = true;

				if(notification.Type == Enums.NotificationType.Achievement)
				{
					BPRSoundManager.instance.PlaySound(Constants.instance.ACHIEVEMENT_COMPLETE_SOUND);
				}
				else if(notification.Type == Enums.NotificationType.Champion)
				{
					BPRSoundManager.instance.PlaySound(Constants.instance.CHAMPION_UNLOCK_SOUND);
				}

				// The head item stays in the queue while it is displayed, and only
				// DequeueNotificationQueue moves on to the next one.
				notificationInProgress = true;
			}
		}
		else
		{
			this.enabled = false;
		}
	}

	public void AddNewNotification(string icon, string title, Enums.NotificationType type)
	{
		notificationsInQueue.Add(new Notification(icon, title, type));
		this.enabled = true;
	}

	public void DequeueNotificationQueue()
	{
		// Removes the item currently shown. On an empty queue RemoveAt(0) throws
		// ArgumentOutOfRangeException.
		notificationsInQueue.RemoveAt(0);
		notificationInProgress = false;
	}
}
