// Stand-ins for the device's services (not real ones): the app store's billing and the local
// notification service, and the engine's standard image-effect base.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Billing stand-in: it reports a price only after a test's own call gave it one, and answers
/// every purchase unpaid unless a test's own call set it to pay.
/// </summary>
public static class BillingStore
{
	public static string price;
	public static bool pays;

	public static void RequestPrice(Action<string> answer) { if (price != null) answer(price); }
	public static void Purchase(string productId, Action<bool> answer)
	{
		Console.WriteLine("Store: purchase " + productId + (pays ? " paid" : " unpaid"));
		answer(pays);
	}
	internal static void Reset() { price = null; pays = false; }
}

/// <summary>Notification service stand-in: keeps what is scheduled and writes a line for each change.</summary>
public static class LocalNotifications
{
	public static readonly List<DateTime> Scheduled = new List<DateTime>();
	public static void Schedule(DateTime fireDate, string message)
	{
		Scheduled.Add(fireDate);
		Console.WriteLine("Notification scheduled for " + fireDate + ": " + message);
	}
	public static void CancelAll()
	{
		Scheduled.Clear();
		Console.WriteLine("Notifications cancelled");
	}
}

/// <summary>The engine's standard image-effect base: a shader and the material made from it.</summary>
public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;
	Material effectMaterial;
	protected Material material
	{
		get { return effectMaterial ?? (effectMaterial = new Material(shader)); }
	}
}
