using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Schedules the piggy gift's local notification, and cancels the scheduled ones when asked.
/// </summary>
public class NotificationControllerAndroid : MonoBehaviour {

	public static bool cancelNotifications;

	public void SendGiftNotification() {
		LocalNotifications.Schedule(DateTime.Parse(ObscuredPrefs.GetString("next_gift_date")), "Your gift is ready!");
	}

	void Update() {
		if(cancelNotifications) {
			LocalNotifications.CancelAll();
			cancelNotifications = false;
		}
	}
}
