/*
 * Opens the shop from the start screen with seeded saved data. It then checks which suit cells
 * show, what wearing, previewing and buying change in M_GameData, the unlocks bought with watched
 * videos, and the way back to MainGame. A cell is addressed as Suit n, then its k-th
 * ShopItem(Clone); the tests read k as the clothing part, so Suit3/ShopItem(Clone)[1] is suit 3 of
 * part 1. OpenShop returns the GameRun, and the test's using block disposes of it.
 */
using System;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	// The shop scene: cells by state, wearing and previewing, buying, the ad suits, leaving.
	public class ShopTests
	{
		const string Cells = "Panel_Shop/Items/";

		/// <summary>
		/// prefs are key and value pairs passed on to Prefs. They are set before the start screen,
		/// so the game reads them when MainGame loads.
		/// </summary>
		static GameRun OpenShop(params object[] prefs)
		{
			GameRun run = new GameRun();
			run.Prefs(prefs).ToStartScreen();
			run.Tap("Shop");
			run.Wait(3f);
			// The 3 s let the scene change to Shop finish.
			Assert.Equal("Shop", Engine.ActiveScene);
			return run;
		}

		/// <summary>
		/// The attachment name in the Spine skeleton slot Part n, which names the suit shown for
		/// that part.
		/// </summary>
		static string Outfit(GameObject skeleton, int part)
		{
			return skeleton.GetComponent<SkeletonAnimation>().skeleton.GetAttachmentName("Part" + part);
		}

		static string Gold { get { return GameRun.Object("Paper/Gold_Text").GetComponent<Text>().text; } }

		[Fact]
		public void TheShopButtonOpensTheShopWithTheSuitsByState()
		{
			using (GameRun run = OpenShop("PlayerGold", 150, "IsClothUnlocked1_3", 1, "ClothPart_Used2", 1, "AdsPlayTime", 7))
			{
				Assert.Equal("150", Gold);
				Assert.Equal("7", GameRun.Object("AdsTimer/Text").GetComponent<Text>().text);
				// Suit 3 of part 1 is owned but not worn, so it shows neither the worn mark nor a
				// price. Suit 3 of part 2 is locked and shows its price.
				Assert.True(GameRun.Shows(Cells + "Suit1/ShopItem(Clone)[1]/Text_Use"));
				Assert.False(GameRun.Shows(Cells + "Suit3/ShopItem(Clone)[1]/Text_Use"));
				Assert.False(GameRun.Shows(Cells + "Suit3/ShopItem(Clone)[1]/Gold_Need"));
				Assert.True(GameRun.Shows(Cells + "Suit3/ShopItem(Clone)[2]/Gold_Need"));
				// The ad suit (5) and the offer's suits (8, 9) stay hidden while locked.
				Assert.False(GameRun.Shows(Cells + "Suit7/ShopItem(Clone)[1]"));
				Assert.False(GameRun.Shows(Cells + "Suit8/ShopItem(Clone)[1]"));
				Assert.Equal("Pifu1", Outfit(GameRun.Object("PlayerShow"), 2));
				run.AssertNoErrors();
			}
		}

		[Fact]
		public void AnOwnedSuitIsWornAndALockedOneIsPreviewed()
		{
			using (GameRun run = OpenShop("PlayerGold", 150, "IsClothUnlocked1_3", 1))
			{
				// Tapping an owned cell wears it at once: part 1 now uses suit 3, and the worn
				// mark moves from Suit1 to Suit3.
				run.Tap(Cells + "Suit3/ShopItem(Clone)[1]");
				Assert.Equal(3, M_GameData.GetInstance().GetUsedClothPartIndex(1));
				Assert.True(GameRun.Shows(Cells + "Suit3/ShopItem(Clone)[1]/Text_Use"));
				Assert.False(GameRun.Shows(Cells + "Suit1/ShopItem(Clone)[1]/Text_Use"));

				// A locked cell only previews. Buy appears and the figure shows Pifu4, but part 2
				// still uses suit 1 and suit 4 stays locked.
				run.Tap(Cells + "Suit4/ShopItem(Clone)[2]");
				Assert.True(GameRun.Shows(Cells + "Suit4/ShopItem(Clone)[2]/Button_Buy"));
				Assert.Equal("Pifu4", Outfit(GameRun.Object("PlayerShow"), 2));
				Assert.Equal(1, M_GameData.GetInstance().GetUsedClothPartIndex(2));
				Assert.False(M_GameData.GetInstance().GetIsClothUnlocked(2, 4));
				run.AssertNoErrors();
			}
		}

		[Fact]
		public void BuyingTakesAHundredDiamondsOrSaysThereAreTooFew()
		{
			using (GameRun run = OpenShop("PlayerGold", 150))
			{
				// The first tap selects the cell and the second buys it. 150 - 100 leaves 50, and
				// the bought suit is worn on part 3.
				run.Tap(Cells + "Suit2/ShopItem(Clone)[3]");
				run.Tap(Cells + "Suit2/ShopItem(Clone)[3]/Button_Buy");
				Assert.True(M_GameData.GetInstance().GetIsClothUnlocked(3, 2));
				Assert.Equal(2, M_GameData.GetInstance().GetUsedClothPartIndex(3));
				Assert.Equal("50", Gold);

				// A Chinese locale makes the message text known. The finally puts LANG back, even
				// if an assert fails, so later tests are not affected.
				string lang = Environment.GetEnvironmentVariable("LANG");
				Environment.SetEnvironmentVariable("LANG", "zh_CN.UTF-8");
				try
				{
					// With 50 left, a second purchase at 100 must fail.
					run.Tap(Cells + "Suit4/ShopItem(Clone)[3]");
					run.Tap(Cells + "Suit4/ShopItem(Clone)[3]/Button_Buy");
					Assert.Contains("LeakOfDiamonds(Clone)/Text_Info: 亲，钻石不够啦！", run.Show());
				}
				finally
				{
					Environment.SetEnvironmentVariable("LANG", lang);
				}
				// The failed purchase changes neither the lock, nor the worn suit, nor the gold.
				Assert.False(M_GameData.GetInstance().GetIsClothUnlocked(3, 4));
				Assert.Equal(2, M_GameData.GetInstance().GetUsedClothPartIndex(3));
				Assert.Equal("50", Gold);
				run.Wait(0.5f);
				// Tapping the popup's background closes it.
				run.Tap("LeakOfDiamonds(Clone)/BackGround");
				run.Wait(0.5f);
				Assert.False(GameRun.Shows("LeakOfDiamonds(Clone)"));
				run.AssertNoErrors();
			}
		}

		[Fact]
		public void EnoughVideosWatchedUnlockTheAdSuits()
		{
			using (GameRun run = OpenShop("AdsPlayTime", 25))
			{
				// With 25 videos watched, Item20 unlocks suit 5 of part 1 and its Suit7 cell
				// appears. Item30 does not unlock part 2; it only previews Pifu5.
				run.Tap("Item20");
				Assert.True(M_GameData.GetInstance().GetIsClothUnlocked(1, 5));
				Assert.True(GameRun.Shows(Cells + "Suit7/ShopItem(Clone)[1]"));
				run.Tap("Item30");
				Assert.False(M_GameData.GetInstance().GetIsClothUnlocked(2, 5));
				Assert.Equal("Pifu5", Outfit(GameRun.Object("PlayerShow"), 2));
				run.AssertNoErrors();
			}
		}

		[Fact]
		public void LeavingGoesBackToTheStartScreenInTheNewOutfit()
		{
			using (GameRun run = OpenShop("IsClothUnlocked1_3", 1))
			{
				run.Tap(Cells + "Suit3/ShopItem(Clone)[1]");
				run.Tap("Button_Close");
				run.Wait(1f);
				Assert.Equal("MainGame", Engine.ActiveScene);
				run.Wait(0.5f);
				// The intro is not played again on the way back.
				Assert.False(GameRun.Shows("CG"));
				Assert.True(GameRun.Shows("Game_Start"));
				// The hero in MainGame wears the suit chosen in the shop.
				Assert.Equal("Pifu3", Outfit(GameRun.Hero.transform.Find("Player_A").gameObject, 1));
				run.Wait(3f);
				run.Tap("Shop");
				run.Wait(3f);
				// Back from the shop also returns to MainGame.
				run.Session.Back();
				run.Wait(1.5f);
				Assert.Equal("MainGame", Engine.ActiveScene);
				run.AssertNoErrors();
			}
		}
	}
}
