/*
 * Keeps one hidden object that survives scene loads and owns every game sound, with named play and
 * stop calls for each. GetInstance creates this object on first use. Adding the component runs
 * Awake, which fills two fixed pools of AudioSource components: eight for music and forty for
 * effects, each slot preloaded with one clip from Resources. The public wrappers map each game
 * event to a slot number and go through PlayMusic/StopMusic/PauseMusic or PlayAudio/StopAudio,
 * which check the music and sound switches stored in M_GameData. Music slot 1 is replaced by slot
 * 7 whenever the current stage is 1.
 */
using UnityEngine;
using System.Collections;

public class AudioManager : MonoBehaviour {
	private static AudioManager instance = null;
	/// <summary>
	/// Static so that GetInstance can assign it before AddComponent; both loaders attach their
	/// AudioSources to this object.
	/// </summary>
	private static GameObject m_Go;
	/// <summary>
	/// Slot numbers are fixed by LoadMusics, so any index passed to PlayMusic, StopMusic or
	/// PauseMusic must be 0 to 7.
	/// </summary>
	private AudioSource[] m_Musics = new AudioSource[8];
	/// <summary>
	/// Slot numbers are fixed by LoadAudios, so any index passed to PlayAudio or StopAudio must be
	/// 0 to 39.
	/// </summary>
	private AudioSource[] m_Audios = new AudioSource[40];
	/// <summary>
	/// Counts PlayMusic calls that found an empty clip; it is reset to zero when the count triggers
	/// a reload.
	/// </summary>
	private int FailCount;

	public static AudioManager GetInstance () {
		if (instance == null)
		{
			m_Go = new GameObject("AudioManager");
			m_Go.hideFlags = HideFlags.HideAndDontSave;
			DontDestroyOnLoad(m_Go);
			// m_Go must be set first, because AddComponent runs Awake at once and the loaders
			// started there add their sources to m_Go.
			instance = m_Go.AddComponent<AudioManager> ();
		}
		return instance;
	}
	void Awake () {
		// Each loader runs synchronously up to its single yield, so every clip is assigned before
		// GetInstance returns.
		StartCoroutine(LoadMusics());
		StartCoroutine(LoadAudios());
	}

	IEnumerator LoadMusics()
	{
		for(int i = 0,length = m_Musics.Length; i<length;i++)
		{
			// Skips slots that already exist, so a reload started from PlayMusic reuses the
			// existing sources instead of adding eight more.
			if(m_Musics[i] == null)
				m_Musics[i] = m_Go.AddComponent<AudioSource>();
			m_Musics[i].playOnAwake = false;
		}
		// Resources.Load returns null for a missing asset, which leaves the clip empty; the play
		// and stop helpers check for that.
		m_Musics[0].clip = Resources.Load("Musics/bgmusic")as AudioClip;
		m_Musics[0].loop = true;
		m_Musics[1].clip = Resources.Load("Musics/GameStart")as AudioClip;
		m_Musics[1].loop = true;
		m_Musics[2].clip = Resources.Load("Musics/GameOver")as AudioClip;
		m_Musics[3].clip = Resources.Load("Musics/GameSuccess")as AudioClip;
		m_Musics[4].clip = Resources.Load("Musics/SkillLaunch")as AudioClip;
		m_Musics[5].clip = Resources.Load("Musics/FireVoice")as AudioClip;
		m_Musics[6].clip = Resources.Load("Musics/TickTack")as AudioClip;
		m_Musics[7].clip = Resources.Load("Musics/GameStart2")as AudioClip;
		m_Musics[7].loop = true;
		yield return 0;
	}
	IEnumerator LoadAudios()
	{
		for(int i = 0,length = m_Audios.Length; i<length;i++)
		{
			// Adds a new source for every slot without checking; only Awake starts this loader.
			m_Audios[i] = m_Go.AddComponent<AudioSource>();
			m_Audios[i].playOnAwake = false;
		}
		m_Audios[0].clip = Resources.Load("Audios/Enemy_Drop")as AudioClip;
		m_Audios[1].clip = Resources.Load("Audios/Enemy_Stabbed")as AudioClip;
		m_Audios[2].clip = Resources.Load("Audios/OpenSpecialOffer")as AudioClip;
		m_Audios[3].clip = Resources.Load("Audios/Player_QuitRevive")as AudioClip;
		m_Audios[4].clip = Resources.Load("Audios/OpenShop")as AudioClip;
		m_Audios[5].clip = Resources.Load("Audios/BoxOut")as AudioClip;
		m_Audios[6].clip = Resources.Load("Audios/RadeCar")as AudioClip;
		// The looping effects (6, 35 and 38) keep playing until their matching Stop wrapper is
		// called.
		m_Audios[6].loop = true;
		m_Audios[7].clip = Resources.Load("Audios/Hammer")as AudioClip;
		m_Audios[8].clip = Resources.Load("Audios/StartVoice")as AudioClip;
		m_Audios[9].clip = Resources.Load("Audios/Player_Rade")as AudioClip;
		m_Audios[10].clip = Resources.Load("Audios/lightning")as AudioClip;
		m_Audios[11].clip = Resources.Load("Audios/Tank")as AudioClip;
		m_Audios[12].clip = Resources.Load("Audios/GetPea")as AudioClip;
		m_Audios[13].clip = Resources.Load("Audios/Player_LightningHurt")as AudioClip;
		m_Audios[14].clip = Resources.Load("Audios/Pencil_Charge")as AudioClip;
		m_Audios[15].clip = Resources.Load("Audios/Player_Transport")as AudioClip;
		m_Audios[16].clip = Resources.Load("Audios/Pencil_Launch")as AudioClip;
		m_Audios[17].clip = Resources.Load("Audios/Boss_Roar")as AudioClip;
		m_Audios[18].clip = Resources.Load("Audios/Player_Skill")as AudioClip;
		m_Audios[19].clip = Resources.Load("Audios/Player_Sing")as AudioClip;
		m_Audios[20].clip = Resources.Load("Audios/SuccessVoice")as AudioClip;
		m_Audios[21].clip = Resources.Load("Audios/GameFail")as AudioClip;
		m_Audios[22].clip = Resources.Load("Audios/UI_ButtonClick")as AudioClip;
		m_Audios[23].clip = Resources.Load("Audios/Player_Laughter")as AudioClip;
		m_Audios[24].clip = Resources.Load("Audios/StartVoice2")as AudioClip;
		m_Audios[25].clip = Resources.Load("Audios/StartVoice3")as AudioClip;
		m_Audios[26].clip = Resources.Load("Audios/boss_SheildOff")as AudioClip;
		m_Audios[27].clip = Resources.Load("Audios/boss_MoveOut")as AudioClip;
		m_Audios[28].clip = Resources.Load("Audios/Enemy_LightningHurt")as AudioClip;
		m_Audios[29].clip = Resources.Load("Audios/boss_Die")as AudioClip;
		m_Audios[30].clip = Resources.Load("Audios/SheildBreak")as AudioClip;
		m_Audios[31].clip = Resources.Load("Audios/Player_Drop")as AudioClip;
		m_Audios[32].clip = Resources.Load("Audios/Player_Lightning")as AudioClip;
		m_Audios[33].clip = Resources.Load("Audios/Player_Stabbed")as AudioClip;
		m_Audios[34].clip = Resources.Load("Audios/GetDiamond")as AudioClip;
		m_Audios[35].clip = Resources.Load("Audios/Gift_Shake")as AudioClip;
		m_Audios[35].loop = true;
		m_Audios[36].clip = Resources.Load("Audios/Gift_Open")as AudioClip;
		m_Audios[37].clip = Resources.Load("Audios/NewScore")as AudioClip;
		m_Audios[38].clip = Resources.Load("Audios/EnergyLow")as AudioClip;
		m_Audios[38].loop = true;
		m_Audios[39].clip = Resources.Load("Audios/FistHit")as AudioClip;
		yield return 0;
	}

	public void PlayBackgroundMusic()
	{
		// Stops the start track, or slot 7 on stage 1, before starting the looping background
		// track.
		StopMusic (1);
		PlayMusic (0);
	}

	public void PlayStartMusic()
	{
		PlayMusic (1);
		StopMusic (0);
	}

	public void PlayEndMusic()
	{
		PlayMusic (2);
		// The fail effect only sounds if the sound switch is on, independently of the music
		// switch.
		PlayerAudio_Fail ();
		StopMusic (1);
	}

	public void PlaySuccessMusic()
	{
		PlayMusic (3);
		PlayerAudio_Success ();
		StopMusic (1);
	}

	public void PlaySkillMusic()
	{
		PlayMusic (4);
		// Pauses slot 1 rather than stopping it while the skill sting plays; SkillMusicEnd calls
		// PlayMusic(1) to start it again.
		PauseMusic (1);
	}
	public void SkillMusicEnd()
	{
		PlayMusic (1);
	}

	public void PlayFireMusic()
	{
		PlayMusic (5);
	}
	public void StopFireMusic()
	{
		StopMusic (5);
	}

	public void PlayTickMusic()
	{
		PlayMusic (6);
	}
	public void StopTickMusic()
	{
		StopMusic (6);
	}
	/// <summary>
	/// Does nothing while music is off. Play is skipped when the source is already playing, so
	/// repeated calls don't restart a track. An empty clip counts as a failure: failures 1 and 2
	/// only count, and failure 3 resets the counter and runs LoadMusics again to retry
	/// Resources.Load.
	/// </summary>
	void PlayMusic(int index)
	{
		if (M_GameData.GetInstance ().GetIsMusicOpen ())
		{
			// Stage 1 uses the alternative start track in slot 7; StopMusic and PauseMusic repeat
			// this remap so all three target the same source.
			if(index == 1 && M_GameData.GetInstance ().GetCurrentStage () == 1)
			{
				index = 7;
			}
			if(m_Musics[index].clip != null)
			{
				if(!m_Musics[index].isPlaying)
				{
					m_Musics[index].Play ();
				}
			}else
			{
				FailCount+=1;
				if(FailCount >= 3)
				{
					FailCount = 0;
					StartCoroutine(LoadMusics());
				}
			}
		}
	}

	void StopMusic(int index)
	{
		// Unlike PlayMusic, this stops the track whatever the music switch says.
		if(index == 1 && M_GameData.GetInstance ().GetCurrentStage () == 1)
		{
			index = 7;
		}
		if(m_Musics[index].clip != null)
		{
			m_Musics[index].Stop ();
		}
	}
	public void PauseMusic(int index)
	{
		if(index == 1 && M_GameData.GetInstance ().GetCurrentStage () == 1)
		{
			index = 7;
		}
		if(m_Musics[index].clip != null)
		{
			m_Musics[index].Pause();
		}
	}
	public void CloseMusicInGame()
	{
		// Stops all eight music sources but leaves the music switch unchanged; CloseMusic also
		// turns the switch off.
		for(int i = 0,length = m_Musics.Length; i<length;i++)
		{
			if(m_Musics[i].clip != null)
			{
				m_Musics[i].Stop();
			}
		}
	}
	public void CloseMusic()
	{
		CloseMusicInGame ();
		M_GameData.GetInstance ().SetIsMusicOpen (false);
	}

	public void OpenMusic()
	{
		// The switch is set first because PlayMusic returns early while music is off.
		M_GameData.GetInstance ().SetIsMusicOpen (true);
		PlayMusic (0);
	}

	public void CloseAudio()
	{
		// Stops the sounds first, because StopAllAudios does nothing once the sound switch is off.
		StopAllAudios ();
		M_GameData.GetInstance ().SetIsAudioOpen (false);
	}

	public void OpenAudio()
	{
		M_GameData.GetInstance ().SetIsAudioOpen (true);
	}

	public void PlayerDropAudio()
	{
		PlayAudio (0);
	}

	public void PlayerStabbedAudio()
	{
		PlayAudio (1);
	}

	public void PlayAudio_OpenSpecialOffer()
	{
		PlayAudio (2);
	}

	public void ReviveFail()
	{
		PlayAudio (3);
	}

	public void PlayAudio_OpenShop()
	{
		PlayAudio (4);
	}

	public void PlayAudio_BoxOut()
	{
		PlayAudio (5);
	}

	public void PlayAudio_RadeCar()
	{
		PlayAudio (6);
	}

	public void StopAudio_RadeCar()
	{
		StopAudio (6);
	}

	public void HammerHurtAudio()
	{
		PlayAudio (7);
	}

	public void PlayerScreamAudio()
	{
		// Picks one of three voices: a roll below 1 plays slot 8, and any other roll plays slot 23
		// + roll, e.g. roll 1 gives 24 and roll 2 gives 25.
		int i = M_Functions.RandomInt (3);
		if (i < 1)
		{
			PlayAudio (8);
		}else
		{
			PlayAudio (23 + i);
		}
	}

	public void PlayAudio_PlayerRade()
	{
		PlayAudio (9);
	}

	public void LightningAudio()
	{
		PlayAudio (10);
	}

	public void LightningAudioEnd()
	{
		StopAudio (10);
	}

	public void TankAudio()
	{
		PlayAudio (11);
	}

	public void TankAudioEnd()
	{
		StopAudio (11);
	}

	public void CollectPea()
	{
		PlayAudio (12);
	}

	public void LightningHurt()
	{
		PlayAudio (13);
	}

	public void StepPencilSwitch()
	{
		PlayAudio (14);
	}

	public void BreakPencilSwitch()
	{
		StopAudio (14);
	}

	public void PlayAudio_PlayerTransport()
	{
		PlayAudio (15);
	}

	public void PencilAttack()
	{
		PlayAudio (16);
		// Plays the launch sound and cuts the charge loop started by StepPencilSwitch.
		StopAudio (14);
	}

	public void DinosaurRoar()
	{
		PlayAudio (17);
	}

	public void GainProps()
	{
		PlayAudio (18);
	}

	public void PlayerCroon()
	{
		PlayAudio (19);
	}
	public void StopCroon()
	{
		StopAudio (19);
	}

	public void PlayerAudio_Success()
	{
		PlayAudio (20);
	}

	public void PlayerAudio_Fail()
	{
		PlayAudio (21);
	}

	public void PlayerAudio_UIButtonClick()
	{
		PlayAudio (22);
	}

	public void PlayerAudio_laughter()
	{
		PlayAudio (23);
	}

	public void BossSheildBreak()
	{
		PlayAudio (26);
	}

	public void BossMoveOut()
	{
		PlayAudio (27);
	}

	public void PlayAudioEnmeyDie_Lightning()
	{
		PlayAudio (28);
	}

	public void PlayAudioBossDie()
	{
		PlayAudio (29);
	}

	public void PlayAudioShieldBreak()
	{
		PlayAudio (30);
	}

	public void PlayerAudio_DropHole()
	{
		PlayAudio (31);
	}

	public void PlayerAudio_LightningHurt()
	{
		PlayAudio (32);
	}

	public void PlayerAudio_Stabbed()
	{
		PlayAudio (33);
	}

	public void PlayerAudio_GetDiamond()
	{
		PlayAudio (34);
	}

	public void PlayerAudio_GiftShake()
	{
		PlayAudio (35);
	}

	public void StopAudio_GiftShake()
	{
		StopAudio (35);
	}

	public void PlayerAudio_OpenGift()
	{
		PlayAudio (36);
	}

	public void PlayAudio_ShowNewScore()
	{
		PlayAudio (37);
	}

	public void PlayAudio_EnergyLow()
	{
		PlayAudio (38);
	}

	public void StopAudio_EnergyLow()
	{
		StopAudio (38);
	}

	public void PlayerAudio_FistHit()
	{
		PlayAudio (39);
	}

	/// <summary>
	/// Unlike PlayMusic, this calls Play even on a source that is already playing, which restarts
	/// the clip from its beginning.
	/// </summary>
	void PlayAudio(int index)
	{
		if (M_GameData.GetInstance ().GetIsAudioOpen ())
		{
			if(m_Audios[index].clip != null)
			{
				m_Audios[index].Play ();
			}
		}
	}

	/// <summary>
	/// Only stops the sound while the sound switch is on.
	/// </summary>
	void StopAudio(int index)
	{
		if (M_GameData.GetInstance ().GetIsAudioOpen ())
		{
			if(m_Audios[index].clip != null)
			{
				m_Audios[index].Stop ();
			}
		}
	}

	public void StopAllAudios()
	{
		for(int i = 0,length = m_Audios.Length; i<length;i++)
		{
			// The switch is checked for each slot, so nothing is stopped while sound is off.
			if (M_GameData.GetInstance ().GetIsAudioOpen ())
			{
				if(m_Audios[i].clip != null)
				{
					m_Audios[i].Stop();
				}
			}
		}
	}
}
