/*
 * Drives the start screen on fresh launches. The tests cover the intro and a relaunch on kept
 * data, the level arrows with tap and hold, the settings popup's music and sound switches, and the
 * Back key with the quit popup. The last test calls Host.Program.Run directly to check the
 * messages it returns for bad commands. Saved data is read through M_GameData and checked against
 * the screen text.
 */
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	// The start screen: launch, level browsing, settings and quit.
	public class StartTests
	{
		[Fact]
		public void ColdLaunchPlaysTheIntroThenTheStartScreenAndASecondLaunchKeepsTheData()
		{
			// Keep leaves the data folder in place, so the relaunch below reads the same saved
			// data.
			using (GameRun run = new GameRun().Keep())
			{
				// Set during the intro, before MainGame's objects read them.
				run.Prefs("PlayerGold", 42, "Game_Level_Max", 5, "Game_Level", 3);
				run.Wait(1f);
				Assert.Equal("MainGame", Engine.ActiveScene);
				// During the first second the intro plays with its sound, and the game objects are
				// not yet shown.
				Assert.True(GameRun.Shows("CG"));
				Assert.False(GameRun.Shows("M_GameObjects"));
				Assert.True(GameObject.Find("CG").GetComponent<AudioSource>().isPlaying);

				run.Wait(6f);
				run.AssertNoErrors();
				Assert.False(GameRun.Shows("CG"));
				Assert.Equal("42", GameRun.Object("Game_Start/Canvas_Button/Shop/Text").GetComponent<Text>().text);
				Assert.Contains("Item_Level1/Text_Level: 3", run.Show());
				// Changed before the relaunch, to check that it persists.
				M_GameData.GetInstance().SetIsMusicOpen(false);
				run.AssertNoErrors();

				// Launch resets the static fields and starts a new Session on the same folder, so
				// only saved data carries over.
				run.Launch();
				run.ToStartScreen();
				Assert.Equal("42", GameRun.Object("Shop/Text").GetComponent<Text>().text);
				Assert.Equal(3, M_GameData.GetInstance().GetThisLevel());
				Assert.False(M_GameData.GetInstance().GetIsMusicOpen());
			}
		}

		[Fact]
		public void TheArrowsBrowseTheUnlockedLevelsAndGreyAtTheEnds()
		{
			using (GameRun run = new GameRun())
			{
				run.Prefs("Game_Level_Max", 3, "Game_Level", 2).ToStartScreen();
				// From level 2 with level 3 as the highest, one step right reaches 3.
				run.Tap("Button_Right");
				Assert.Equal(3, M_GameData.GetInstance().GetThisLevel());
				run.Wait(1f);
				Assert.Contains("Text_Level: 4", run.Show());
				// At the highest unlocked level the right arrow is greyed, and a second tap keeps
				// the level at 3.
				Assert.NotEqual(Color.white, GameRun.Object("Image_Right").GetComponent<Image>().color);
				Color greyed = GameRun.Object("Image_Right").GetComponent<Image>().color;
				run.Tap("Button_Right");
				run.Wait(1f);
				Assert.Equal(3, M_GameData.GetInstance().GetThisLevel());

				// Holding Left for 1.5 s steps down to level 1. There the left arrow takes the
				// grey colour and the right one loses it.
				Session().Down(GameRun.Object("Button_Left"));
				run.Wait(1.5f);
				Session().Up(GameRun.Object("Button_Left"));
				run.Wait(2f);
				Assert.Equal(1, M_GameData.GetInstance().GetThisLevel());
				Assert.Equal(greyed, GameRun.Object("Image_Left").GetComponent<Image>().color);
				Assert.NotEqual(greyed, GameRun.Object("Image_Right").GetComponent<Image>().color);
				run.AssertNoErrors();

				// A local function, callable above its declaration.
				Host.Session Session() { return run.Session; }
			}
		}

		[Fact]
		public void SettingsSwitchMusicAndSoundAndClose()
		{
			using (GameRun run = new GameRun())
			{
				run.ToStartScreen();
				// Music source 0 plays on the start screen.
				Assert.True(GameRun.MusicPlays(0));
				run.Tap("Button_Setting");
				run.Wait(0.5f);
				// Each tap switches its setting; both are now off and show their inactive marks.
				run.Tap("Button_Music");
				run.Tap("Button_Audio");
				Assert.False(M_GameData.GetInstance().GetIsMusicOpen());
				Assert.False(M_GameData.GetInstance().GetIsAudioOpen());
				Assert.False(GameRun.MusicPlays(0));
				Assert.True(GameRun.Shows("Button_Music/InActive_Music"));
				Assert.True(GameRun.Shows("Button_Audio/InActive_Audio"));

				// Turning music back on plays source 0 again.
				run.Tap("Button_Music");
				Assert.True(GameRun.MusicPlays(0));
				Assert.False(GameRun.Shows("Button_Music/InActive_Music"));
				run.Tap("Popup_Setting(Clone)/Button_Close");
				run.Wait(1f);
				Assert.False(GameRun.Shows("Popup_Setting(Clone)"));

				run.Tap("Button_Setting");
				run.Wait(0.5f);
				// Back closes the settings popup without opening the quit popup.
				run.Session.Back();
				run.Wait(1f);
				Assert.False(GameRun.Shows("Popup_Setting(Clone)"));
				Assert.False(GameRun.Shows("QuitGame(Clone)"));
				run.AssertNoErrors();
			}
		}

		[Fact]
		public void BackOpensTheQuitPopupWhoseExitEndsTheProgram()
		{
			using (GameRun run = new GameRun())
			{
				run.ToStartScreen();
				// The first Back opens the quit popup, and the next one closes it.
				run.Session.Back();
				run.Wait(0.5f);
				Assert.True(GameRun.Shows("QuitGame(Clone)"));
				run.Session.Back();
				run.Wait(0.5f);
				Assert.False(GameRun.Shows("QuitGame(Clone)"));

				run.Session.Back();
				run.Wait(0.5f);
				// Close shuts the popup without ending the program.
				run.Tap("Button_Close");
				run.Wait(0.5f);
				Assert.False(GameRun.Shows("QuitGame(Clone)"));
				Assert.False(run.Session.Quit);

				run.Session.Back();
				run.Wait(0.5f);
				run.Tap("Button_Exit");
				Assert.True(run.Session.Quit);
				run.AssertNoErrors();
			}
		}
	
		[Fact]
		public void TheStartSaysWhyItCannotRunACommand()
		{
			using (GameRun run = new GameRun())
			{
				System.IO.StringWriter screen = new System.IO.StringWriter();
				// Run returns an error message or null, and writes output to the given writer.
				Assert.StartsWith("unknown command: jump", Host.Program.Run(run.Session, "jump", screen));
				Assert.Equal("missing argument: tap", Host.Program.Run(run.Session, "tap", screen));
				Assert.Equal("not a number: wait soon", Host.Program.Run(run.Session, "wait soon", screen));
				Assert.Equal("no active object at Button_Nowhere", Host.Program.Run(run.Session, "tap Button_Nowhere", screen));
				Assert.Null(Host.Program.Run(run.Session, "# a note", screen));
				Assert.Null(Host.Program.Run(run.Session, "show", screen));
				// show wrote the screen to the writer, beginning with the scene.
				Assert.StartsWith("scene: ", screen.ToString());
			}
		}
}
}
