// Stand-ins for the store plug-ins that the game calls (not the real SDKs): the sign-in
// platform, the video recorder, install tracking, the share sheet's types, and the namespaces
// that appear only in `using` lines.
using System;
using UnityEngine;

namespace GooglePlayGames
{
	/// <summary>Sign-in platform stand-in, on the Social stand-in.</summary>
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
		public static PlayGamesPlatform Activate() { return Instance; }
		public void ShowLeaderboardUI() { Social.ShowLeaderboardUI(); }
	}
}

namespace Reign
{
	/// <summary>Score service stand-in: answers from the Social stand-in's sign-in.</summary>
	public static class ScoreManager
	{
		public static bool IsAuthenticated { get { return Social.localUser.authenticated; } }
	}
}

/// <summary>Video recorder stand-in: nothing records unless a test says so.</summary>
public static class Everyplay
{
	public static bool recording;
	public static bool IsRecording() { return recording; }
}

/// <summary>Install-tracking stand-in: each call writes a line.</summary>
public static class MATBinding
{
	public static void Init(string advertiserId, string conversionKey) { Console.WriteLine("MAT Init"); }
	public static void SetExistingUser(bool existingUser) { Console.WriteLine("MAT SetExistingUser " + existingUser); }
	public static void MeasureSession() { Console.WriteLine("MAT MeasureSession"); }
}

/// <summary>Share sheet stand-in: only the type the game names.</summary>
public class ActivityView
{
	public enum UIActivityType { PostToFacebook, PostToTwitter, Message, Mail, Print, CopyToPasteboard, SaveToCameraRoll }
}

namespace com.amazon.device.ads { }
namespace SWS { }
namespace Soomla.Profile { }
namespace MaterialUI { }
