using UnityEngine;

/// <summary>
/// Plain data: one entry of DifficultySetup.Enemies.
/// </summary>
public class Setup {
}
