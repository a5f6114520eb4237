/*
 * Central audio player, reached through the static GetInstance. It holds one-shot clips for
 * gameplay and menus, a looping menu theme and a weather source. It applies the 'sound' and
 * 'music' settings from ObscuredPrefs and swaps character and weather clips loaded from Resources.
 * One-shots go through Play, which skips them while effects are muted. The mute methods leave
 * weather unmuted only when effects are on and music is off.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class SoundManagerScript : MonoBehaviour {
	

	public AudioSource weatherEffect;
	/// <summary>
	/// Gameplay sounds
	/// </summary>
	public AudioClip characterSelected;
	public AudioClip characterStartGame;
	public AudioClip characterDeath;

	public AudioClip superMovesIntro;
	public AudioClip superMoves;

	public AudioClip[] zombieDeaths;
	public AudioClip[] zombieRunby;
	public AudioClip gameOverZombie;
	
	public AudioClip zombieDefault;
	public AudioClip zombieClose;
	public AudioClip zombieTurbo;
	public AudioClip zombieTurboIntro;

	public AudioClip gateOpen;
	public AudioClip gateClose;

	public AudioClip score;
	public AudioClip pickUp;
	public AudioClip coin;
	public AudioClip upgradeCharacter;

	public AudioClip piggyCrash;
	public AudioClip piggyShake;

	public AudioClip clawMachine;
	public AudioClip wooBooDoo;
	
	public AudioClip countdown;
	public AudioClip buttonClick;
	/// <summary>
	/// For death screen
	/// </summary>
	public AudioClip gameOver;
	/// <summary>
	/// Menu theme
	/// </summary>
	public AudioSource menuTheme;
	
	
	/// <summary>
	/// Set in Awake, so GetInstance returns null before any instance has woken and the most
	/// recently woken instance after that.
	/// </summary>
	private static SoundManagerScript instance;


	public bool mutedSFX;
	public bool mutedMusic;



	private AudioClip wind;
	private AudioClip rain;

	/// <summary>
	/// Counts run-by sounds started within the last second; PlayZombieRunby stops starting new ones
	/// once it passes 4.
	/// </summary>
	private int zombieSoundAtOnce;

	void Awake() {
		// Runs before the instance is registered, so menuTheme must already be assigned in the
		// scene.
		StopMenuTheme();
		AudioSettings.outputSampleRate = 44100;
		instance = this;
	}

	void Start() {
		// Settings are applied one second after Start, and that call also starts the menu theme.
		Invoke("CheckMusicSettings", 1f);

		
	}
	
	/// <summary>
	/// Volume only ever goes down here: 0.3 once the game starts, and 0.1 while the special is on,
	/// which is checked second so it wins.
	/// </summary>
	void Update() {
		if(AppSettings.IsGameStarted) {
			menuTheme.volume = 0.3f;
		}

		if(SpecialController.IsSpecialEnabled) {
			menuTheme.volume = 0.1f;
		}
	}



	/// <summary>
	/// Reloads five character clips for AppSettings.ActualPlayerSkin after unloading unused assets;
	/// for example, skin 3 loads 'Sounds/Characters/Death/3_death'.
	/// </summary>
	public void SwitchCharacterSounds() {
		Resources.UnloadUnusedAssets();
		string path = "Sounds/Characters/Death/" + AppSettings.ActualPlayerSkin + "_death";
		characterDeath = Resources.Load<AudioClip>(path);

		path = "Sounds/Characters/Select/" + AppSettings.ActualPlayerSkin + "_select";
		characterSelected = Resources.Load<AudioClip>(path);

		path = "Sounds/Characters/Start/" + AppSettings.ActualPlayerSkin + "_start";
		characterStartGame = Resources.Load<AudioClip>(path);

		path = "Sounds/Characters/Super/" + AppSettings.ActualPlayerSkin + "_super";
		superMoves = Resources.Load<AudioClip>(path);

		path = "Sounds/Characters/SuperIntro/" + AppSettings.ActualPlayerSkin + "_super_intro";
		superMovesIntro = Resources.Load<AudioClip>(path);
	}

	public void CheckMusicSettings() {
		if(ObscuredPrefs.GetBool("sound")) {
			UnMuteSFX();
		}
		else {
			MuteSFX();
		}
		if(ObscuredPrefs.GetBool("music")) {
			UnMuteMusic();
			// The theme starts in both branches; when music is off it plays muted, so unmuting
			// later makes it audible without restarting it.
			PlayMenuTheme();
		}
		else {
			MuteMusic();
			PlayMenuTheme();
		}
	}

	/// <summary>
	/// PlayClipAtPoint makes its own temporary source at the origin, so muting the manager's
	/// AudioSource doesn't silence it; the mutedSFX check is what does.
	/// </summary>
	private void Play(AudioClip audioClip, float volume) {
		if(!mutedSFX) {
			AudioSource.PlayClipAtPoint(audioClip, Vector3.zero, volume);
		}
	}

	private void Play(AudioClip audioClip) {
		if(!mutedSFX) {
			AudioSource.PlayClipAtPoint(audioClip, Vector3.zero);
		}
	}

	/// <summary>
	/// Uses its own AudioSource so the pitch can change. The object is destroyed once the clip has
	/// played at that pitch, and the method returns null while effects are muted.
	/// </summary>
	private AudioSource PlayClipAt(AudioClip clip, float pitch) {
		if(!mutedSFX) {
			GameObject tempGO = new GameObject("TempAudio");
			tempGO.transform.position = Vector3.zero;

			AudioSource aSource = tempGO.AddComponent<AudioSource>();
			aSource.clip = clip;
			aSource.pitch = pitch;
			aSource.Play();
			// Lifetime scales with pitch: a clip of 1 second at pitch 0.5 is kept for 2 seconds.
			Destroy(tempGO, clip.length / pitch);
			return aSource;
		} else {
			return null;
		}
		
	}

	public static SoundManagerScript GetInstance() {
		return instance;
	}


	/// <summary>
	/// Mutes the manager's own source and the weather, then saves the setting straight away.
	/// </summary>
	public void MuteSFX() {
		mutedSFX = true;
		audio.mute = true;
		weatherEffect.mute = true;
		AppSettings.IsSoundEnabled = false;
		ObscuredPrefs.SetBool("sound", false);
		ObscuredPrefs.Save();
	}

	public void UnMuteSFX() {
		mutedSFX = false;
		audio.mute = false;
		AppSettings.IsSoundEnabled = true;
		ObscuredPrefs.SetBool("sound", true);
		ObscuredPrefs.Save();
		// Weather is unmuted only while music is off, in line with MuteMusic and UnMuteMusic.
		if(!AppSettings.IsMusicEnabled) {
			weatherEffect.mute = false;
		}
	}

	public void MuteMusic() {
		mutedMusic = true;
		menuTheme.mute = true;
		AppSettings.IsMusicEnabled = false;
		ObscuredPrefs.SetBool("music", false);
		ObscuredPrefs.Save();
		// Once music is muted, weather becomes audible if effects are on.
		if(AppSettings.IsSoundEnabled) {
			weatherEffect.mute = false;
		}
	}

	public void UnMuteMusic() {
		mutedMusic = false;
		menuTheme.mute = false;
		weatherEffect.mute = true;
		AppSettings.IsMusicEnabled = true;
		ObscuredPrefs.SetBool("music", true);
		ObscuredPrefs.Save();
	}

	public void PlayPickUp() {
		Play(pickUp, 0.7f);
	}

	public void PlaySpecialMove() {
		Play(buttonClick);
	}

	public void PlayClawMachine() {
		Play(clawMachine);
	}

	public void PlayGateOpen() {
		Play(gateOpen, 0.3f);
	}
	
	public void PlayGateClose() {
		Play(gateClose, 0.3f);
	}

	public void PlayZombieRunby() {
		// Up to five run-by sounds can start in any one-second window: counts 0 to 4 pass, and
		// DecreseZombieRunby releases each start one second later.
		if(zombieSoundAtOnce <= 4) {
			int r = Random.Range(0, zombieRunby.Length);
			Play(zombieRunby[r], 0.7f);
			zombieSoundAtOnce ++;
			Invoke("DecreseZombieRunby", 1);
		}
	}

	private void DecreseZombieRunby() {
		zombieSoundAtOnce --;
	}

	public void PlayZombieDeath() {
		int r = Random.Range(0, zombieDeaths.Length);
		Play(zombieDeaths[r], 0.8f);
	}

	public void PlayZombieTurbo() {
		Play(zombieTurbo);
	}

	public void PlayZombieTurboIntro() {
		Play(zombieTurboIntro);
	}

	public void PlaySuperMoveIntro() {
		Play(superMovesIntro);
		// The super sound follows the intro after only 0.01 seconds, so the two nearly overlap.
		Invoke("PlaySuperMove", 0.01f);
	}

	public void PlaySuperMove() {
		Play(superMoves);
	}

	public void PlayCharacterSelect() {
		Play(characterSelected);
	}

	public void PlayCharacterStart() {
		Play(characterStartGame);
	}

	public void PlayCharacterDeath() {
		// The death sound is delayed by half a second and uses whichever clip is loaded at that
		// moment.
		Invoke("DelayedDeath", 0.5f);
	}

	private void DelayedDeath() {
		Play(characterDeath);
	}

	public void PlayWooBooDoo() {
		Play(wooBooDoo);
	}

	public void PlayGameOverZombie() {
		Play(gameOverZombie);
	}

	public void PlayCountdown() {
		Play(countdown);
	}

	public void PlayButtonClick() {
		Play(buttonClick);
	}

	public void PlayGameOver() {
		Play(gameOver);
	}

	public void PlayPiggyCrush() {
		Play(piggyCrash);
	}

	public void PlayPiggyShake() {
		Play(piggyShake);
	}
	
	public void PlayUpgradeCharacter() {
		Play(upgradeCharacter);
	}

	public void PlayCoin() {
		Play(coin);
	}

	public void PlayCoinBoing() {
		// Pitch is the reciprocal of the pending boing count: 2 gives 0.5 and 4 gives 0.25.
		float pitch = 0f + 1f/BoingCoins.Boing;
		PlayClipAt(coin, pitch);
	}

	public void PlayScore() {
		Play(score, 1.5f);
	}

	public void StopMenuTheme() {
		menuTheme.Stop();
	}

	public void PlayMenuTheme() {
		menuTheme.Play();
	}

	public void ChangeWeatherSound() {
		// Chooses weather by exact score: 10 plays wind, 12 plays rain, and any other score
		// unloads rain and plays the cached wind clip. That clip stays null until a score of 10
		// has been reached.
		int score = (int)GameStats.CurrentScore;
		weatherEffect.clip = null;
		weatherEffect.Stop();
		switch(score) {
			case 10 : {
				Resources.UnloadAsset(rain);
				if(wind == null) {
					// Loaded once and cached in the field, so later calls at score 10 reuse it.
					wind = Resources.Load<AudioClip>("MD/SFX/wind_v01");
					Debug.Log("settings wind res = " + wind);
				}
					
				weatherEffect.clip = wind;
				weatherEffect.Play();
				break;
			}
			case 12 : {
				if(rain == null) {
					rain = Resources.Load<AudioClip>("MD/SFX/rain_v01");
					Debug.Log("settings rain res");
				}
				weatherEffect.clip = rain;
				weatherEffect.Play();
				break;
			}
			default : {
				Resources.UnloadAsset(rain);
				weatherEffect.clip = wind;
				weatherEffect.Play();
				break;
			}
			
		}
		// Releases unused assets after every weather change.
		Resources.UnloadUnusedAssets();
	}
}
