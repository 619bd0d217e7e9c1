/*
 * Xunit facts that start a game run at a chosen level and wait for a named trap object to appear.
 * Each test then steers the hero and enemies into or away from the trap's colliders, checks the
 * score, the hero's death flag and role flags, and waits for the trap to be destroyed. Each
 * GameRun sits in a using block, so it is disposed before the next run in the same test starts.
 * Kill checks expect a score of exactly 1 after the first kill.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	// Each trap comes first on the level that unlocks it, arms on its Spine events, kills through
	// its tag, retreats and is destroyed.
	public class TrapTests
	{
		/// <summary>
		/// Spot the hero is moved to during several waits, away from where enemies are placed into
		/// trap colliders.
		/// </summary>
		static readonly Vector3 Corner = new Vector3(-200f, 70f, -250f);

		[Fact]
		public void LightningStrikesUnderTheDimmedCurtain()
		{
			using (GameRun run = new GameRun().StartAt(4))
			{
				GameObject trap = run.WaitForTrap("Trap_Lighting");
				Assert.True(GameRun.Shows("Canvas_Backgroud2/Curtain"));
				BoxCollider bolt = trap.transform.Find("Lighting1").GetComponent<BoxCollider>();
				// Until returns whether the condition became true within the given seconds, and
				// HoldEnemies is passed as the action to run while waiting.
				Assert.True(run.Until(() => GameRun.Enemies.Length > 0, 3f, GameRun.HoldEnemies));
				// The hero is sent back to Corner on each check, and the test later asserts that
				// it is still alive.
				Assert.True(run.Until(() => bolt.enabled, 3f, () => { GameRun.HoldEnemies(); GameRun.Hero.transform.position = Corner; }));
				// Moving the first enemy onto the enabled bolt collider should score one kill
				// within a tenth of a second.
				GameRun.Enemies[0].transform.position = bolt.transform.position;
				run.Wait(0.1f);
				Assert.Equal(1, GameValues.getScores());

				Assert.True(run.Until(() => trap == null, 4f, GameRun.HoldEnemies));
				// An extra 0.6 s passes after the trap is gone before the curtain is checked
				// again.
				run.Wait(0.6f);
				Assert.False(GameRun.Shows("Canvas_Backgroud2/Curtain"));
				Assert.False(GameRun.Hero.GetComponent<TouchControl>().isDead);
				run.AssertNoErrors();
			}
		}

		[Fact]
		public void AHammerSwingsThreeTimesThenLeaves()
		{
			using (GameRun run = new GameRun().StartAt(7))
			{
				GameObject trap = run.WaitForTrap("Trap_Hammer");
				BoxCollider reach = trap.GetComponent<BoxCollider>();
				Assert.False(reach.enabled);
				Assert.True(run.Until(() => reach.enabled && GameRun.Enemies.Length > 0, 3f, () => { GameRun.HoldEnemies(); GameRun.Hero.transform.position = Corner; }));
				// reach.center is in local space, and TransformPoint turns it into a world point
				// so the enemy lands inside the box.
				GameRun.Enemies[0].transform.position = trap.transform.TransformPoint(reach.center);
				run.Wait(0.1f);
				Assert.Equal(1, GameValues.getScores());
				Assert.True(run.Until(() => trap == null, 5f, GameRun.HoldEnemies));
				run.AssertNoErrors();
			}
			// On level 70 the group trap should have spawned six objects tagged Trap_Hammer after
			// 1.5 s, and none should be left once the group is destroyed.
			using (GameRun run = new GameRun().StartAt(70))
			{
				GameObject group = run.WaitForTrap("Trap_HammerGroup");
				run.Wait(1.5f);
				Assert.Equal(6, GameObject.FindGameObjectsWithTag("Trap_Hammer").Length);
				Assert.True(run.Until(() => group == null, 8f, () => { GameRun.HoldEnemies(); GameRun.Hero.transform.position = Corner; }));
				Assert.Empty(GameObject.FindGameObjectsWithTag("Trap_Hammer"));
				run.AssertNoErrors();
			}
		}

		[Fact]
		public void TheTankCrushesTheHeroInItsLaneButNotOnceItIsRecalled()
		{
			using (GameRun run = new GameRun().StartAt(13))
			{
				GameObject trap = run.WaitForTrap("Trap_Tank");
				// The hero is not parked at Corner here, and the test expects it to die within 3
				// s.
				GameRun.Hero.transform.position = new Vector3(0f, 70f, 100f);
				Assert.True(run.Until(() => GameRun.Hero.GetComponent<TouchControl>().isDead, 3f, GameRun.HoldEnemies));
				Assert.True(run.Until(() => trap == null, 6f));
				run.AssertNoErrors();
			}
			using (GameRun run = new GameRun().StartAt(13))
			{
				GameObject trap = run.WaitForTrap("Trap_Tank");
				GameRun.Hero.transform.position = Corner;
				trap.GetComponentInChildren<Trap_Tank>().MoveOut();
				BoxCollider lane = GameObject.FindGameObjectWithTag("Trap_Tank").GetComponent<BoxCollider>();
				// Assert.False on Until means the lane collider must stay disabled for the whole
				// 1.5 s after MoveOut.
				Assert.False(run.Until(() => lane.enabled, 1.5f, GameRun.HoldEnemies));
				run.AssertNoErrors();
			}
		}

		[Fact]
		public void StandingOnThePencilSwitchChargesAndLaunchesIt()
		{
			using (GameRun run = new GameRun().StartAt(20))
			{
				GameObject trap = run.WaitForTrap("Trap_Pencil2");
				UnityEngine.UI.Image gauge = trap.transform.Find("Bone/TrapRate").GetComponent<UnityEngine.UI.Image>();
				// A condition that is always false turns Until into a timed wait that still runs
				// HoldEnemies, and its result is ignored.
				run.Until(() => false, 1f, GameRun.HoldEnemies);
				GameRun.Hero.transform.position = new Vector3(-210f, 70f, -290f);
				run.Until(() => false, 0.3f, GameRun.HoldEnemies);
				// After 0.3 s on the switch, the charge gauge's fill must lie between 0.3 and 0.7.
				Assert.InRange(gauge.fillAmount, 0.3f, 0.7f);
				// The stabbing collider is found by the Trap_Thorn tag, not under the pencil
				// object.
				BoxCollider stab = GameObject.FindGameObjectWithTag("Trap_Thorn").GetComponent<BoxCollider>();
				Assert.True(run.Until(() => stab.enabled, 1.5f, GameRun.HoldEnemies));
				GameRun.Enemies[0].transform.position = stab.transform.position;
				run.Wait(0.1f);
				Assert.Equal(1, GameValues.getScores());
				Assert.True(run.Until(() => trap == null, 2f, GameRun.HoldEnemies));
				Assert.False(GameRun.Hero.GetComponent<TouchControl>().isDead);
				run.AssertNoErrors();
			}
		}

		[Fact]
		public void RidingTheCarTurnsTheRolesUntilTheBatteryRunsOut()
		{
			using (GameRun run = new GameRun().StartAt(60))
			{
				GameObject car = run.WaitForTrap("Trap_Car");
				Assert.True(run.Until(() => car.GetComponent<BoxCollider>().enabled && GameRun.Enemies.Length > 0, 3f, GameRun.HoldEnemies));
				GameRun.Hero.transform.position = car.transform.position;
				run.Wait(0.2f);
				// Touching the car sets the role-reverse flag and retags the car as CarWeapon.
				Assert.True(GameValues.isRoleRevese);
				Assert.Equal("CarWeapon", car.tag);

				GameObject enemy = GameRun.Enemies[0];
				// Only this enemy is unpaused, while the others stay held.
				enemy.GetComponent<enmeyControl>().SetPauseGame(false);
				GameRun.Hero.transform.position = new Vector3(0f, 70f, 0f);
				run.Wait(0.5f);
				// With precision 1, xUnit compares the two x values rounded to one decimal place,
				// so the car must track the hero.
				Assert.Equal(GameRun.Hero.transform.position.x, car.transform.position.x, 1);
				enemy.transform.position = car.transform.position;
				run.Wait(0.1f);
				Assert.Equal(1, GameValues.getScores());

				Assert.True(run.Until(() => car == null, 9f, GameRun.HoldEnemies));
				// The role-reverse flag must be cleared once the car is destroyed.
				Assert.False(GameValues.isRoleRevese);
				Assert.False(GameRun.Hero.GetComponent<TouchControl>().isDead);
				run.AssertNoErrors();
			}
		}

		[Fact]
		public void AHatCarriesTheHeroToTheOtherThenStrikes()
		{
			using (GameRun run = new GameRun().StartAt(80))
			{
				GameObject hats = run.WaitForTrap("Trap_Hat");
				Transform hat1 = hats.transform.Find("Hat1"), hat2 = hats.transform.Find("Hat2");
				Assert.True(run.Until(() => hat1.GetComponent<SphereCollider>().enabled && GameRun.Enemies.Length > 0, 3f, GameRun.HoldEnemies));
				GameRun.Hero.transform.position = hat1.position;
				run.Until(() => false, 1f, GameRun.HoldEnemies);
				// One second after the hero stands on Hat1, it must be within 80 units of Hat2.
				Assert.InRange(Vector3.Distance(GameRun.Hero.transform.position, hat2.position), 0f, 80f);

				BoxCollider weapon = hat1.Find("Weapon").GetComponent<BoxCollider>();
				Assert.True(run.Until(() => weapon.enabled, 1f, GameRun.HoldEnemies));
				GameRun.Enemies[0].transform.position = hat1.position;
				run.Wait(0.1f);
				Assert.Equal(1, GameValues.getScores());
				// The whole hat pair must be destroyed within 9 s.
				Assert.True(run.Until(() => hats == null, 9f, GameRun.HoldEnemies));
				run.AssertNoErrors();
			}
		}
	}
}
