using UnityEngine;

/// <summary>
/// What the player did in the options this session, for the Options_Quit event.
/// </summary>
public class OptionsController {
	public static bool didVisitStats;
	public static bool didVisitCredits;
	public static bool didVisitOtherGames;
	public static bool didVisitHowToPlay;
	public static bool didChangeLanguage;
	public static bool didLike;
}
