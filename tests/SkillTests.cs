/*
 * Checks the skill path and the boss level on rounds begun with StartAt. The trap maker is paused,
 * and on waited frames the enemies are held and moved away from the hero, so the hero lives and
 * only the scripted kills count. Fire comes either from the hero touching the lollipop or from
 * TouchControl.FirePath instantiated where an enemy stands.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	// Peas fill the skill slots and bring the lollipop, whose fire kills; the boss shields the field.
	public class SkillTests
	{
		/// <summary>
		/// Holds every enemy and moves any enemy within 150 units of the hero to a far point, so
		/// none catches the hero during the long waits.
		/// </summary>
		static void HoldAndHideHero()
		{
			GameRun.HoldEnemies();
			foreach (GameObject e in GameRun.Enemies)
				if ((e.transform.position - GameRun.Hero.transform.position).magnitude < 150f) e.transform.position = new Vector3(200f, 70f, 350f);
		}

		[Fact]
		public void ThreePeasBringTheLollipopWhoseFireKills()
		{
			using (GameRun run = new GameRun().StartAt(10))
			{
				// The trap maker is paused, so only fire kills here.
				GameRun.Master.m_trapMaker.SetLevelPause(true);
				// Two enemies wait meanwhile, so that the fire does not clear the level at once.
				System.Action wait = () =>
				{
					HoldAndHideHero();
					// Enemy creation stops once two enemies exist.
					if (GameRun.Enemies.Length >= 2) GameRun.Master.m_enemyCreator.PauseCreate(true);
				};
				for (int pea = 1; pea <= 3; pea++)
				{
					Assert.True(run.Until(() => GameObject.FindGameObjectWithTag("Pea") != null, 13f, wait));
					GameRun.Hero.transform.position = GameObject.FindGameObjectWithTag("Pea").transform.position;
					// Energy goes 1, then 2, then 3 % 3 = 0 on the third pea, when the lollipop
					// may already be on the field; either condition ends the wait.
					Assert.True(run.Until(() => SkillCollectManager.instance.GetCurrentEnergy() == pea % 3 || GameObject.FindGameObjectWithTag("Props") != null, 2f, wait));
				}
				Assert.True(run.Until(() => GameObject.FindGameObjectWithTag("Props") != null, 1f, wait));
				GameObject lollipop = GameObject.FindGameObjectWithTag("Props");
				// The lollipop can be picked up only once its collider is enabled.
				Assert.True(run.Until(() => lollipop.GetComponent<SphereCollider>().enabled, 3f, wait));

				GameRun.Hero.transform.position = lollipop.transform.position;
				run.Wait(0.1f);
				// Exactly one active skill popup, counted over all objects.
				Assert.Single(System.Array.FindAll(UnityEngine.Host.Engine.Objects(), go => go.name == "Popup_Skill(Clone)" && go.activeInHierarchy));
				Assert.NotNull(GameRun.Hero.GetComponentInChildren<FireManager>());
				Assert.True(run.Until(() => GameObject.FindGameObjectWithTag("Fire") != null, 1f));

				// The game goes on: the enemies come again and walk into the fire.
				run.Wait(1.5f);
				Assert.False(GameRun.Shows("Popup_Skill(Clone)"));
				// A score above 0 means that an enemy died in the fire.
				Assert.True(run.Until(() => GameValues.getScores() > 0, 3f));
				Assert.False(GameRun.Hero.GetComponent<TouchControl>().isDead);
				run.Until(() => false, 5f, GameRun.HoldEnemies);
				// After 5 more seconds the hero no longer carries the fire.
				Assert.Null(GameRun.Hero.GetComponentInChildren<FireManager>());
				Assert.NotEqual(GameState.LevelFail, GameRun.Master.m_GameState);
				run.AssertNoErrors();
			}
		}

		[Fact]
		public void TheBossRoarShieldsEveryEnemyAndAShieldTakesTheFirstHit()
		{
			using (GameRun run = new GameRun().StartAt(18))
			{
				GameRun.Master.m_trapMaker.SetLevelPause(true);
				// Level 18 brings the boss; the roar can take up to 30 s.
				Assert.True(run.Until(() => GameRun.Master.GetBossState(), 30f, HoldAndHideHero));
				run.Until(() => false, 1.5f, HoldAndHideHero);
				GameObject[] enemies = GameRun.Enemies;
				foreach (GameObject e in enemies) Assert.NotNull(e.GetComponentInChildren<SkeletonAnimation>().transform.parent.Find("InvincibleSheild(Clone)"));

				// A non-boss enemy, found by its skeleton asset's name.
				GameObject small = System.Array.Find(enemies, e => e.GetComponentInChildren<SkeletonAnimation>().skeletonDataAsset.name != "Boss");
				Transform fire = GameRun.Hero.GetComponent<TouchControl>().FirePath;
				small.transform.position = new Vector3(-150f, 70f, 300f);
				// The first fire only takes the shield: the score stays 0 and the enemy lives. The
				// second fire kills it.
				Object.Instantiate(fire, small.transform.position, Quaternion.identity);
				run.Until(() => false, 1f, HoldAndHideHero);
				Assert.Equal(0, GameValues.getScores());
				Assert.True(small != null);

				Object.Instantiate(fire, small.transform.position, Quaternion.identity);
				run.Wait(0.1f);
				Assert.Equal(1, GameValues.getScores());
				run.AssertNoErrors();
			}
		}
	}
}
