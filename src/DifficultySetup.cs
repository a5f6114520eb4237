/*
 * Plain data holder pairing an ID with an array of Setup entries.
 */
using UnityEngine;

public class DifficultySetup {
	public int ID;
	public Setup[] Enemies;
}
