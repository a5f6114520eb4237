/*
 * Holds two static flags about the special move; no instance is needed.
 */
using UnityEngine;

public class SpecialController {
	public static bool IsSpecialEnabled;
	public static bool IsPlayerUpgraded;
}
