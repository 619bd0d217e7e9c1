/*
 * Covers the survival stage, the stage switch, pausing the app and the language of the texts.
 * Survival opens only from highest level 50. A round there counts kills up until the hero dies,
 * and the best score is saved. The tests kill through fire from TouchControl.FirePath, because the
 * trap maker is paused. Each locale check launches its own game and restores LANG afterwards.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	// The survival stage, pause and resume, the device's language.
	public class SurvivalTests
	{
		[Fact]
		public void SurvivalIsLockedBelowLevelFiftyAndTheStageButtonsSwitchBack()
		{
			using (GameRun run = new GameRun())
			{
				// The highest level is 20, below 50, so survival stays locked.
				run.Prefs("Game_Level_Max", 20, "Game_Level", 5).ToStartScreen();
				// The right stage button selects stage 1 and keeps 5 as the level.
				run.Tap("Button_RightScene");
				run.Wait(3f);
				Assert.Equal(1, M_GameData.GetInstance().GetCurrentStage());
				Assert.Equal(5, M_GameData.GetInstance().GetLevelModLevel());
				Assert.True(GameRun.Shows("Canvas_SurvivalLock(Clone)"));
				Assert.False(GameRun.Shows("Button_Start"));
				// While survival is locked, a drag does not start a round.
				run.Session.Drag(100f, 0f, 0.3f);
				Assert.NotEqual(GameState.Playing, GameRun.Master.m_GameState);

				// The left button returns to stage 0, still at level 5.
				run.Tap("Button_LeftScene");
				run.Wait(3f);
				Assert.Equal(0, M_GameData.GetInstance().GetCurrentStage());
				Assert.Equal(5, M_GameData.GetInstance().GetThisLevel());
				Assert.True(GameRun.Shows("Button_Start"));
				run.AssertNoErrors();
			}
		}

		[Fact]
		public void ASurvivalRoundCountsUpUntilDeathAndKeepsTheBestScore()
		{
			using (GameRun run = new GameRun())
			{
				// Highest level 50 unlocks survival. The saved best of 1 is beaten by the two
				// kills below.
				run.Prefs("Game_Level_Max", 50, "Game_Level", 12, "PlayerHighScore", 1).ToStartScreen();
				run.Tap("Button_RightScene");
				run.Wait(3f);
				Assert.Contains("Text_Level: SURVIVAL", run.Show());
				run.Tap("Button_Start");
				// Survival plays music source 7 instead of 1.
				Assert.True(GameRun.MusicPlays(7));
				Assert.False(GameRun.MusicPlays(1));
				// Skill music stops source 7, and SkillMusicEnd ends the skill music before play
				// goes on.
				AudioManager.GetInstance().PlaySkillMusic();
				Assert.False(GameRun.MusicPlays(7));
				AudioManager.GetInstance().SkillMusicEnd();

				GameRun.Master.m_trapMaker.SetLevelPause(true);
				Transform fire = GameRun.Hero.GetComponent<TouchControl>().FirePath;
				for (int kill = 1; kill <= 2; kill++)
				{
					// Waits for an enemy whose collider is enabled, so that the fire can hit it.
					Assert.True(run.Until(() => GameRun.Enemies.Length > 0 && GameRun.Enemies[0].GetComponent<BoxCollider>().enabled, 5f, GameRun.HoldEnemies));
					GameRun.Enemies[0].transform.position = new Vector3(200f, 70f, -150f);
					UnityEngine.Object.Instantiate(fire, GameRun.Enemies[0].transform.position, Quaternion.identity);
					run.Wait(0.2f);
					// The score counts up: 1, then 2.
					Assert.Equal(kill.ToString(), GameRun.Object("Canvas_Score/Text_Score").GetComponent<Text>().text);
				}
				Assert.Equal(GameState.Playing, GameRun.Master.m_GameState);

				// Released enemies catch the hero and end the round.
				foreach (GameObject e in GameRun.Enemies) e.GetComponent<enmeyControl>().SetPauseGame(false);
				Assert.True(run.Until(() => GameRun.Shows("Game_Fail"), 10f));
				// The best score is raised from 1 to 2, and the fail screen marks it as new.
				Assert.Equal(2, M_GameData.GetInstance().GetHighScore());
				run.Wait(1f);
				Assert.True(GameRun.Shows("Text_Fail/NewScore(Clone)"));
				run.AssertNoErrors();
			}
		}

		[Fact]
		public void TheAppInTheBackgroundFreezesTheRoundUntilATapResumesIt()
		{
			using (GameRun run = new GameRun().StartAt(2))
			{
				Assert.True(run.Until(() => GameRun.Enemies.Length > 0, 3f));
				run.Wait(1f);
				// Pause and then Resume act as the app going to the background and back; the
				// resume overlay appears.
				run.Session.Pause();
				run.Session.Resume();
				Assert.True(GameRun.Shows("Canvas_Resume(Clone)"));
				TouchControl hero = GameRun.Hero.GetComponent<TouchControl>();
				GameObject enemy = GameRun.Enemies[0];
				run.Wait(1f);
				Vector3 at = enemy.transform.position;
				run.Wait(1f);
				Assert.True(hero.isPause);
				Assert.Equal(at, enemy.transform.position);

				// Tapping the overlay unpauses the hero. The enemy still stands still at 0.5 s and
				// has moved after 1.5 s more.
				run.Tap("Canvas_Resume(Clone)/BackGround");
				run.Wait(0.5f);
				Assert.False(hero.isPause);
				Assert.Equal(at, enemy.transform.position);
				run.Wait(1.5f);
				Assert.NotEqual(at, enemy.transform.position);
				Assert.False(GameRun.Shows("Canvas_Resume(Clone)"));
				run.AssertNoErrors();
			}
		}

		[Fact]
		public void TheScreensSpeakTheLanguageOfTheLocale()
		{
			// LANG is saved here and restored in the finally, so later tests see it unchanged.
			string lang = Environment.GetEnvironmentVariable("LANG");
			try
			{
				// fr_FR has no text of its own here and gets the English one.
				foreach (string[] expected in new[] {
					new[] { "zh_TW.UTF-8", "按住荧幕移動角色" }, new[] { "zh_CN.UTF-8", "按住屏幕移动角色" }, new[] { "fr_FR.UTF-8", "touch and drag to move" } })
				{
					Environment.SetEnvironmentVariable("LANG", expected[0]);
					// Each locale gets its own fresh launch.
					using (GameRun run = new GameRun())
					{
						run.ToStartScreen();
						Assert.Contains("Text_Guide: " + expected[1], run.Show());
					}
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("LANG", lang);
			}
		}
	}
}
