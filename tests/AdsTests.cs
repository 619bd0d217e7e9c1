/*
 * Plays level 3 through GameRun to check four things: the revive offer after a death, the rewarded
 * video on the fail screen, the gift suit, and the banner and interstitial counts that
 * AndroidActivity keeps. Each test first sets saved values with Prefs, and some also set an ads
 * counter on M_GameData, before reaching the start screen. Play then goes through one of two
 * helpers: DieAfterOneKill scores one kill before the hero is caught, and Fail waits for the fail
 * screen with nothing scored. Every run ends with AssertNoErrors.
 */
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	// Revive, the +20 diamonds video, gifts, banners and interstitials.
	public class AdsTests
	{
		// Plays level 3 until the hero, having killed one of three, is caught.
		static void DieAfterOneKill(GameRun run)
		{
			run.Tap("Button_Start");
			// The wait lasts up to 8 seconds for an armed hole and at least one enemy, so
			// Enemies[0] exists for the swallow below.
			Assert.True(run.Until(() => GameRun.ArmedHole() != null && GameRun.Enemies.Length > 0, 8f, GameRun.HoldEnemies));
			GameRun.Swallow(GameRun.Enemies[0]);
			run.Wait(0.3f);
			Assert.Equal(1, GameValues.getScores());
			// Calling SetPauseGame(false) on every enemy lets one of them catch the hero within
			// the 6 seconds allowed.
			foreach (GameObject e in GameRun.Enemies) e.GetComponent<enmeyControl>().SetPauseGame(false);
			Assert.True(run.Until(() => GameRun.Hero.GetComponent<TouchControl>().isDead, 6f));
		}

		[Fact]
		public void ADeathPastAThirdOfTheTargetOffersARevive()
		{
			using (GameRun run = new GameRun())
			{
				// Starting with 40 gold and ending with 10 after Button_Buy means the diamond
				// revive costs 30.
				run.Prefs("Game_Level_Max", 3, "Game_Level", 3, "PlayerGold", 40);
				// With NextInsertAds set to 1, no interstitial is counted while the revive screen
				// is up; the count becomes 1 only after Game_Fail.
				M_GameData.GetInstance().NextInsertAds = 1;
				run.ToStartScreen();
				DieAfterOneKill(run);
				Assert.True(run.Until(() => GameRun.Shows("ReviveSence(Clone)"), 4f));
				Assert.Contains("Text_Info: You have a chance to revive", run.Show());
				run.Wait(2f);
				Assert.False(GameRun.Shows("Game_Fail"));
				// The fifth round's interstitial waits while the revive is offered.
				Assert.Equal(0, AndroidActivity.InterstitialsShown);
				run.Tap("Button_Buy");
				Assert.Equal(10, M_GameData.GetInstance().GetPlayerGold());
				Assert.Equal(GameState.Playing, GameRun.Master.m_GameState);
				run.Wait(2f);
				Assert.False(GameRun.Hero.GetComponent<TouchControl>().isDead);
				Assert.False(GameRun.Shows("ReviveSence(Clone)"));

				// The revive is used up: the next death fails.
				GameRun.Hero.transform.position = GameRun.Enemies[0].transform.position;
				// The hero was moved onto the first enemy just above, so it is caught at once.
				// With the revive already used, Game_Fail must follow and no second revive screen
				// may appear.
				Assert.True(run.Until(() => GameRun.Shows("Game_Fail"), 6f));
				Assert.False(GameRun.Shows("ReviveSence(Clone)"));
				Assert.Equal(1, AndroidActivity.InterstitialsShown);
				run.AssertNoErrors();
			}
		}

		[Fact]
		public void TheVideoRevivesAndTheCountdownOrCloseFails()
		{
			using (GameRun run = new GameRun())
			{
				// With 10 gold, below the 30 the revive costs, Button_Buy is hidden and
				// DiamondRevive leaves both the gold and the revive screen as they were.
				run.Prefs("Game_Level_Max", 3, "Game_Level", 3, "PlayerGold", 10).ToStartScreen();
				DieAfterOneKill(run);
				Assert.True(run.Until(() => GameRun.Shows("ReviveSence(Clone)"), 4f));
				Assert.False(GameRun.Shows("Button_Buy"));
				run.Wait(2f);
				GameRun.Object("ReviveSence(Clone)").GetComponent<ReviveManager>().DiamondRevive();
				Assert.Equal(10, M_GameData.GetInstance().GetPlayerGold());
				Assert.True(GameRun.Shows("ReviveSence(Clone)"));

				run.Tap("ReviveSence(Clone)/UIs/Button_Ads");
				Assert.True(AndroidActivity.VideoShowing);
				Assert.NotEqual(GameState.Playing, GameRun.Master.m_GameState);
				// The game stays out of Playing while the video shows and returns to it within
				// VideoLength plus one second; that one video is counted in the ads play times.
				Assert.True(run.Until(() => GameRun.Master.m_GameState == GameState.Playing, AndroidActivity.VideoLength + 1f));
				Assert.Equal(1, M_GameData.GetInstance().GetAdsPlayTimes());
				run.AssertNoErrors();
			}
			using (GameRun run = new GameRun())
			{
				// This run taps nothing on the revive screen, so its countdown ends in Game_Fail
				// within 8 seconds and the revive screen is gone 1.5 seconds later.
				run.Prefs("Game_Level_Max", 3, "Game_Level", 3).ToStartScreen();
				DieAfterOneKill(run);
				Assert.True(run.Until(() => GameRun.Shows("ReviveSence(Clone)"), 4f));
				Assert.True(run.Until(() => GameRun.Shows("Game_Fail"), 8f));
				run.Wait(1.5f);
				Assert.False(GameRun.Shows("ReviveSence(Clone)"));
				run.AssertNoErrors();
			}
		}
	
		// Plays level 3 until the hero is caught with nothing scored.
		static void Fail(GameRun run)
		{
			run.Tap("Button_Start");
			Assert.True(run.Until(() => GameRun.Shows("Game_Fail"), 12f));
			run.Wait(1.5f);
		}

		[Fact]
		public void TheVideoButtonGivesTwentyDiamondsThenMakesWayForTheGift()
		{
			using (GameRun run = new GameRun())
			{
				run.Prefs("Game_Level_Max", 3, "Game_Level", 3, "PlayerGold", 5);
				// Starting with 5 gold, the +20 video reward brings the total to 25.
				M_GameData.GetInstance().NextRewardAds = 1;
				run.ToStartScreen();
				Fail(run);
				Assert.True(GameRun.Shows("Game_Fail/Canvas_Button/Button_Ads"));
				Assert.False(GameRun.Shows("Game_Fail/Canvas_Button/Button_Gift"));
				Assert.Contains("Button_Ads/Reward: +20", run.Show());

				run.Tap("Button_Ads");
				Assert.True(AndroidActivity.VideoShowing);
				run.Wait(AndroidActivity.VideoLength + 0.5f);
				Assert.Equal(25, M_GameData.GetInstance().GetPlayerGold());
				Assert.Equal(1, M_GameData.GetInstance().GetAdsPlayTimes());
				Assert.Contains("Text_Reward: +20", run.Show());
				run.Wait(1f);
				// Once the video reward is paid, the Ads button is hidden and the Gift button
				// takes its place on the fail screen.
				Assert.False(GameRun.Shows("Game_Fail/Canvas_Button/Button_Ads"));
				Assert.True(GameRun.Shows("Game_Fail/Canvas_Button/Button_Gift"));

				run.Tap("Canvas_Reward(Clone)/UIs/Button_Close");
				run.Wait(1.5f);
				Assert.False(GameRun.Shows("Canvas_Reward(Clone)"));
				run.AssertNoErrors();
			}
		}

		[Fact]
		public void TheGiftUnlocksALockedSuitAndUseWearsIt()
		{
			using (GameRun run = new GameRun())
			{
				// Starting with 100 gold, the free first gift leaves 100; after the replay the
				// second gift costs 80, leaving 20.
				run.Prefs("Game_Level_Max", 3, "Game_Level", 3, "PlayerGold", 100).ToStartScreen();
				Fail(run);
				Assert.Contains("Button_Gift/Reward: Free", run.Show());
				SuitPair suit = GameRun.Master.GetGiftSuit();
				// The gift suit comes from GetGiftSuit: its index lies in 2..7, is never 5, and it
				// starts locked.
				Assert.NotEqual(5, suit.SuitIndex);
				Assert.InRange(suit.SuitIndex, 2, 7);
				Assert.False(M_GameData.GetInstance().GetIsClothUnlocked(suit.Part, suit.SuitIndex));

				run.Tap("Button_Gift");
				Assert.True(M_GameData.GetInstance().GetIsClothUnlocked(suit.Part, suit.SuitIndex));
				Assert.Equal(100, M_GameData.GetInstance().GetPlayerGold());
				run.Wait(1.5f);
				run.Tap("Canvas_OpenGift(Clone)/BackGround");
				run.Wait(1.5f);
				Assert.Contains("Text_Discribe: You can change your clothes in the shop", run.Show());
				run.Tap("ButtonUse");
				Assert.Equal(suit.SuitIndex, M_GameData.GetInstance().GetUsedClothPartIndex(suit.Part));
				// Using the suit must set the attachment of the hero's Player_A skeleton slot
				// "Part" + Part to "Pifu" + SuitIndex.
				Spine.Skeleton skin = GameRun.Hero.transform.Find("Player_A").GetComponent<SkeletonAnimation>().skeleton;
				Assert.Equal("Pifu" + suit.SuitIndex, skin.GetAttachmentName("Part" + suit.Part));
				run.Wait(1.5f);
				Assert.False(GameRun.Shows("Canvas_OpenGift(Clone)"));

				// The next gift costs 80.
				run.Tap("Button_Replay");
				run.Wait(2f);
				Assert.True(run.Until(() => GameRun.Shows("Game_Fail"), 12f));
				run.Wait(1.5f);
				Assert.Contains("Button_Gift/Reward: -80", run.Show());
				run.Tap("Button_Gift");
				Assert.Equal(20, M_GameData.GetInstance().GetPlayerGold());
				run.AssertNoErrors();
			}
		}

		[Fact]
		public void TheResultScreensShowTheBannerAndTheFifthRoundEndsWithAnInterstitial()
		{
			using (GameRun run = new GameRun())
			{
				run.Prefs("Game_Level_Max", 3, "Game_Level", 3);
				// With NextInsertAds set to 2, the first fail shows the banner but no
				// interstitial. The replay hides the banner, and the second fail counts one
				// interstitial that is still showing.
				M_GameData.GetInstance().NextInsertAds = 2;
				run.ToStartScreen();
				Fail(run);
				Assert.True(AndroidActivity.BannerShown);
				Assert.Equal(0, AndroidActivity.InterstitialsShown);
				run.Tap("Button_Replay");
				run.Wait(2f);
				Assert.False(AndroidActivity.BannerShown);

				Assert.True(run.Until(() => GameRun.Shows("Game_Fail"), 12f));
				run.Wait(1.5f);
				Assert.Equal(1, AndroidActivity.InterstitialsShown);
				Assert.True(AndroidActivity.InterstitialShowing);
				run.AssertNoErrors();
			}
		}
}
}
