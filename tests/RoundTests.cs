/*
 * Drives level rounds through GameRun. Each test launches a fresh game with its own data, seeds
 * the saved level with Prefs before the start screen, and then taps, drags or waits frame by
 * frame. It then checks the game state, the screen text and the saved data. While waiting,
 * HoldEnemies keeps the enemies where they stand, so counts and positions follow the test and not
 * their walking. A hole is used by moving an enemy and an armed hole to one spot with Swallow.
 * Most tests end by checking that the game threw nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	// A level round: start, move, enemies and holes, clear, death and fail.
	public class RoundTests
	{
		/// <summary>
		/// Object fails the test if this text is not active, so reading Score also asserts that the
		/// round canvas is showing.
		/// </summary>
		static string Score { get { return GameRun.Object("Canvas_Score/Text_Score").GetComponent<Text>().text; } }

		[Fact]
		public void TheStartButtonStartsTheRound()
		{
			using (GameRun run = new GameRun())
			{
				// Level 2 is both the current and the highest unlocked level, so Start opens level
				// 2.
				run.Prefs("Game_Level_Max", 2, "Game_Level", 2).ToStartScreen();
				Assert.Equal(GameState.ReadyToRePlay, GameRun.Master.m_GameState);
				run.Tap("Button_Start");
				Assert.Equal(GameState.Playing, GameRun.Master.m_GameState);
				// MusicPlays reads AudioManager's private m_Musics array by reflection; source 1
				// must be playing once the round starts.
				Assert.True(GameRun.MusicPlays(1));
				run.Wait(2f);
				Assert.False(GameRun.Shows("Game_Start"));
				Assert.Contains("Text_Level: Level 2", run.Show());
				run.AssertNoErrors();
			}
		}

		[Fact]
		public void DraggingMovesTheHeroWithinTheField()
		{
			using (GameRun run = new GameRun())
			{
				run.Prefs("Game_Level_Max", 2, "Game_Level", 2).ToStartScreen();
				// A drag alone, with no tap on Start, begins the round, as the next line checks.
				run.Session.Drag(0f, 0f, 0.1f);
				Assert.Equal(GameState.Playing, GameRun.Master.m_GameState);
				// No new enemies are made, so nothing disturbs the hero while it is measured.
				GameRun.Master.m_enemyCreator.PauseCreate(true);
				run.Wait(1f);
				Vector3 before = GameRun.Hero.transform.position;
				run.Session.Drag(-200f, 0f, 0.3f);
				run.Wait(1f);
				// 200 px times 0.711 gives -142.2 as the least travel accepted, and -210 leaves
				// room for the glide.
				Vector3 moved = GameRun.Hero.transform.position - before;
				// 1920 / 1080 * 0.4 units a pixel, and the hero glides on a little after the finger lifts.
				Assert.InRange(moved.x, -210f, -200f * 0.711f);
				// The drag was purely sideways, so z must stay at 0 to one decimal.
				Assert.Equal(0f, moved.z, 1);

				// Up the screen is the field's long side, the container's local x, which ends at 350.
				run.Session.Drag(0f, 3000f, 0.3f);
				// 3000 px is far longer than the field, so the hero must stop at the 350 limit,
				// checked in the container's local frame.
				run.Wait(1f);
				Assert.Equal(350f, GameRun.Hero.transform.localPosition.x, 1);
				run.AssertNoErrors();
			}
		}

		[Fact]
		public void EnemiesComeAsManyAsTheLevelAndAHoleSwallowsOne()
		{
			using (GameRun run = new GameRun())
			{
				run.Prefs("Game_Level_Max", 2, "Game_Level", 2).ToStartScreen();
				run.Tap("Button_Start");
				// Collects every enemy seen in any frame, to count the distinct enemies of the
				// whole round.
				HashSet<GameObject> seen = new HashSet<GameObject>();
				// Waits up to 8 s for an armed hole and two enemies at once, holding them on every
				// frame.
				Assert.True(run.Until(() => GameRun.ArmedHole() != null && GameRun.Enemies.Length == 2, 8f, () =>
				{
					GameRun.HoldEnemies();
					seen.UnionWith(GameRun.Enemies);
				}));
				// The text counts down (2 at the start of level 2, then 1 after one kill), while
				// getScores counts kills up.
				Assert.Equal("2", Score);

				GameObject enemy = GameRun.Enemies[0];
				GameRun.Swallow(enemy);
				run.Wait(0.2f);
				Assert.Equal(1, GameValues.getScores());
				Assert.Equal("1", Score);
				run.Wait(1.5f);
				// Unity's overloaded == makes a destroyed object equal null, so this checks that
				// the swallowed enemy is gone after 1.5 s.
				Assert.True(enemy == null);

				// The condition never holds; these 6 s only keep holding and collecting enemies.
				// seen must still be 2, so no third enemy came.
				run.Until(() => false, 6f, () => { GameRun.HoldEnemies(); seen.UnionWith(GameRun.Enemies); });
				Assert.Equal(2, seen.Count);
				run.AssertNoErrors();
			}
		}
	
		[Fact]
		public void ReachingTheTargetClearsTheLevelAndPlayGoesOnToTheNext()
		{
			using (GameRun run = new GameRun())
			{
				run.Prefs("Game_Level_Max", 2, "Game_Level", 2).ToStartScreen();
				run.Tap("Button_Start");
				Assert.True(run.Until(() => GameRun.ArmedHole() != null && GameRun.Enemies.Length == 2, 8f, GameRun.HoldEnemies));
				GameObject[] enemies = GameRun.Enemies;
				GameRun.Swallow(enemies[0]);
				run.Wait(0.2f);
				// One kill out of two does not clear level 2.
				Assert.False(GameRun.Shows("Game_Success"));
				GameRun.Swallow(enemies[1]);
				run.Wait(0.2f);

				Assert.Equal(GameState.LevelComplete, GameRun.Master.m_GameState);
				Assert.Contains("Text_Info: Level 2 cleared", run.Show());
				// Clearing moves both the current and the highest level to 3.
				Assert.Equal(3, M_GameData.GetInstance().GetThisLevel());
				Assert.Equal(3, M_GameData.GetInstance().GetMaxLevel());

				run.Wait(2f);
				// Play on the success screen starts level 3 at once.
				run.Tap("Button_Play");
				Assert.Equal(GameState.Playing, GameRun.Master.m_GameState);
				Assert.Contains("Text_Level: Level 3", run.Show());
				run.Wait(1.5f);
				Assert.False(GameRun.Shows("Game_Success"));
				run.AssertNoErrors();
			}
		}

		[Fact]
		public void CaughtTheHeroDiesAndTheFailScreenReplaysOrGoesBack()
		{
			using (GameRun run = new GameRun())
			{
				run.Prefs("Game_Level_Max", 3, "Game_Level", 3).ToStartScreen();
				// The hero's light is fully opaque before the round and must fade to 0 after
				// death.
				SpriteRenderer light = GameRun.Hero.transform.Find("Player_A/Light").GetComponent<SpriteRenderer>();
				Assert.Equal(1f, light.color.a);
				run.Tap("Button_Start");
				// The enemies are not held here, so they reach the hero within 6 s.
				Assert.True(run.Until(() => GameRun.Hero.GetComponent<TouchControl>().isDead, 6f));
				Assert.True(GameRun.Shows("DeadCurtain(Clone)"));
				run.Wait(1.5f);
				Assert.Equal(0f, light.color.a);
				Assert.True(run.Until(() => GameRun.Shows("Game_Fail"), 2f));
				Assert.False(GameRun.Shows("ReviveSence(Clone)"));
				Assert.Equal(GameState.LevelFail, GameRun.Master.m_GameState);

				run.Wait(1.5f);
				// Replay keeps the level at 3 and plays again.
				run.Tap("Button_Replay");
				Assert.Equal(GameState.Playing, GameRun.Master.m_GameState);
				Assert.Equal(3, M_GameData.GetInstance().GetThisLevel());
				run.Wait(1.5f);
				Assert.False(GameRun.Shows("Game_Fail"));

				// The enemies are still free, so the hero is caught again within 8 s.
				Assert.True(run.Until(() => GameRun.Shows("Game_Fail"), 8f));
				run.Wait(1.5f);
				// Back from the fail screen returns to the start screen.
				run.Session.Back();
				run.Wait(3f);
				Assert.True(GameRun.Shows("Game_Start"));
				Assert.False(GameRun.Shows("Game_Fail"));
				run.AssertNoErrors();
			}
		}

		[Fact]
		public void LevelOneGuidesTheNewPlayerAndADeathIsAGuidedRetry()
		{
			using (GameRun run = new GameRun())
			{
				// No Prefs are set, so fresh data starts at level one, the guided level.
				run.ToStartScreen();
				run.Tap("Button_Start");
				Assert.True(run.Until(() => GameRun.Shows("Popup_Guide(Clone)"), 6f, GameRun.HoldEnemies));
				Assert.Contains("Text_Guide: Don't be caught", run.Show());
				run.Wait(3.5f);
				run.Tap("Popup_Guide(Clone)/Popup/Button_Close");
				run.Wait(1f);
				Assert.False(GameRun.Shows("Popup_Guide(Clone)"));

				Assert.True(run.Until(() => GameRun.Shows("Popup_Guide(Clone)"), 10f, GameRun.HoldEnemies));
				Assert.Contains("Text_Guide: Use the trap to drop it", run.Show());
				// The hero's spot at the second guide; after the guided death the hero must be
				// back here, within 0.01 units.
				Vector3 heroAtGuide = GameRun.Hero.transform.position;
				run.Wait(3.5f);
				run.Tap("Popup_Guide(Clone)/Popup/Button_Close");
				run.Wait(1f);

				// Putting the hero on an enemy gets it caught. In level one this brings back the
				// trap guide, not the fail screen.
				GameRun.Hero.transform.position = GameRun.Enemies[0].transform.position;
				Assert.True(run.Until(() => GameRun.Shows("Popup_Guide(Clone)"), 6f));
				Assert.Contains("Text_Guide: Use the trap to drop it", run.Show());
				Assert.False(GameRun.Shows("Game_Fail"));
				Assert.Equal(GameState.Playing, GameRun.Master.m_GameState);
				Assert.InRange(Vector3.Distance(heroAtGuide, GameRun.Hero.transform.position), 0f, 0.01f);
				run.AssertNoErrors();
			}
		}

		[Fact]
		public void ADiamondPickedUpInPlayAddsOne()
		{
			using (GameRun run = new GameRun())
			{
				// Five diamonds are saved as PlayerGold, so one pickup must make 6.
				run.Prefs("Game_Level_Max", 2, "Game_Level", 2, "PlayerGold", 5).ToStartScreen();
				run.Tap("Button_Start");
				run.Wait(0.5f);
				// TryCreateDiamond is retried on each frame, for up to 2 s, until an object tagged
				// Diamond exists.
				Assert.True(run.Until(() => GameObject.FindGameObjectWithTag("Diamond") != null, 2f,
					() => { GameRun.HoldEnemies(); GameRun.Master.TryCreateDiamond(new Vector3(150f, 70f, 100f)); }));
				run.Wait(1f);
				// Moving the hero onto the diamond picks it up within 0.1 s.
				GameRun.Hero.transform.position = GameObject.FindGameObjectWithTag("Diamond").transform.position;
				run.Wait(0.1f);
				Assert.Equal(6, M_GameData.GetInstance().GetPlayerGold());
				run.Wait(1.5f);
				// The counter text is checked 1.5 s after the saved value.
				Assert.Contains("Canvas_Diamonds(Clone)/Diamonds/Text: 6", run.Show());
				Assert.Null(GameObject.FindGameObjectWithTag("Diamond"));
				run.AssertNoErrors();
			}
		}
}
}
