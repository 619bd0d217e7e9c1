using UnityEngine;
using Xunit;

namespace Tests
{
	// M_GameData keeps the level progress in PlayerPrefs; the picker, the shop and survival rest on it.
	public class LevelProgressTests
	{
		[Fact]
		public void LevelIsCappedAndTheMaximumOnlyRises()
		{
			using (GameRun run = new GameRun())
			{
				M_GameData data = M_GameData.GetInstance();
				data.SetThisLevel(150);
				Assert.Equal(100, PlayerPrefs.GetInt("Game_Level"));

				data.SetMaxLevel(7);
				data.SetMaxLevel(3);
				Assert.Equal(7, PlayerPrefs.GetInt("Game_Level_Max"));
				Assert.False(data.GetIsSurvivalUnlockNew());

				data.SetMaxLevel(50);
				Assert.True(data.GetIsSurvivalUnlockNew());
			}
		}
	}
}
