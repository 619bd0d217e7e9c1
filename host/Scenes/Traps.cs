/*
 * The trap prefabs of TrapMaker.m_Traps, by index: 0 the hole, 1 the lightning pair, 2 a hammer,
 * 3 the tank, 4 and 5 the pencils, 6 and 7 the three-bolt lightnings, 8 the car, 9 the hammer
 * group, 10 the hats, 11 and 12 the lightnings around the field. Each has the children, tags and
 * colliders its script looks up, and placeholder Spine data with the events that arm and disarm
 * its damage collider. The damage colliders cover the lane a trap strikes along.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Host.Build;

namespace Host.Scenes
{
	static class Traps
	{
		public static void Fill(GameObject[] traps)
		{
			traps[1] = Lightning("Trap_Lighting", new[] { Bolt(0f, 0f, 30f, 260f, 0.5f, 1) }, Towers(new Vector2(0f, 130f), new Vector2(0f, -130f)));
			traps[2] = Hammer();
			traps[3] = Tank();
			traps[4] = Pencil("Trap_Pencil", 1f);
			traps[5] = Pencil("Trap_Pencil2", -1f);
			traps[6] = Lightning("Trap_Lighting3", new[] { Bolt(0f, 170f, 600f, 30f, 0.5f, 1), Bolt(0f, 0f, 600f, 30f, 1f, 1), Bolt(0f, -170f, 600f, 30f, 1.5f, 1) },
				Towers(new Vector2(-300f, 170f), new Vector2(300f, 170f), new Vector2(-300f, 0f), new Vector2(300f, 0f), new Vector2(-300f, -170f), new Vector2(300f, -170f)));
			traps[7] = Lightning("Trap_LightingEdge", new[] { Bolt(-200f, 0f, 30f, 600f, 0.5f, 1), Bolt(200f, 0f, 30f, 600f, 0.5f, 1), Bolt(0f, 300f, 400f, 30f, 1f, 1) },
				Towers(new Vector2(-200f, -300f), new Vector2(-200f, 300f), new Vector2(200f, 300f), new Vector2(200f, -300f)));
			traps[8] = Car();
			traps[9] = HammerGroup(traps[2]);
			traps[10] = Hats();
			traps[11] = Lightning("Trap_Lighting_LeftAndRight", new[] { Bolt(-150f, 0f, 30f, 600f, 0.5f, 1), Bolt(150f, 0f, 30f, 600f, 0.5f, 1) },
				Towers(new Vector2(-150f, 300f), new Vector2(0f, -300f), new Vector2(150f, 300f)));
			traps[12] = Lightning("Trap_Lighting_Around", new[] { Bolt(0f, 300f, 400f, 30f, 0.5f, 2), Bolt(200f, 0f, 30f, 600f, 0.5f, 2), Bolt(0f, -300f, 400f, 30f, 0.5f, 2), Bolt(-200f, 0f, 30f, 600f, 0.5f, 2) },
				Towers(new Vector2(-200f, 300f), new Vector2(200f, 300f), new Vector2(200f, -300f), new Vector2(-200f, -300f), new Vector2(0f, 0f)));
		}

		struct BoltSpec
		{
			public float x, y, width, length, delay;
			public int turns;
		}

		static BoltSpec Bolt(float x, float y, float width, float length, float delay, int turns)
		{
			BoltSpec b = new BoltSpec();
			b.x = x; b.y = y; b.width = width; b.length = length; b.delay = delay; b.turns = turns;
			return b;
		}

		static Vector2[] Towers(params Vector2[] at) { return at; }

		// The root lies flat (rotated 90 about x), so its local y runs along the field's z.
		static GameObject Lightning(string name, BoltSpec[] bolts, Vector2[] towers)
		{
			SkeletonDataAsset tower = Art.Skeleton("Tower", "RC:0.6", "XH:1", "TC:0.6");
			SkeletonDataAsset bolt = Art.Skeleton("Bolt", "jiesuan_shandian:1.5:SH_RC@0.5,SH_TC@1.1");
			GameObject root = Obj(name);
			for (int i = 0; i < towers.Length; i++)
				Skeleton(Obj("Tower" + (i + 1), root, towers[i].x, towers[i].y), tower, "RC");
			for (int i = 0; i < bolts.Length; i++)
			{
				GameObject b = Obj("Lighting" + (i + 1), root, bolts[i].x, bolts[i].y);
				b.tag = "Trap_Lighting";
				Skeleton(b, bolt, "jiesuan_shandian");
				Box(b, bolts[i].width, bolts[i].length, 40f);
				Trap_LightningManager manager = b.AddComponent<Trap_LightningManager>();
				manager.DelayTime = bolts[i].delay;
				manager.Turns = bolts[i].turns;
				manager.TurnDelay = 0.5f;
			}
			root.AddComponent<Trap_Lighting>();
			return root;
		}

		// Swings inward: the collider sits on the hammer's local +x side.
		public static GameObject Hammer()
		{
			GameObject hammer = Obj("Trap_Hammer");
			hammer.tag = "Trap_Hammer";
			Skeleton(hammer, Art.Skeleton("Hammer", "RC:0.5", "XH:1.2:SH@0.6,SH_NO@0.9", "TC:0.5"));
			BoxCollider box = Box(hammer, 160f, 80f, 40f);
			box.center = new Vector3(80f, 0f, 0f);
			hammer.AddComponent<Trap_Hammer>();
			return hammer;
		}

		static GameObject HammerGroup(GameObject hammer)
		{
			GameObject group = Obj("Trap_HammerGroup");
			group.AddComponent<Trap_HammerGroup>().OneHammer = hammer;
			return group;
		}

		// Rolls in from the gate at the top (z 400) down the middle lane while "RC" plays.
		static GameObject Tank()
		{
			GameObject root = Obj("Trap_Tank");
			GameObject tank = Obj("Tank", root);
			Skeleton(tank, Art.Skeleton("Tank", "RC:5:SH@1.0,ZA@2.5"), "RC");
			// The root turns -90 about y, so the tank's local -x runs down the field.
			GameObject cube = Obj("Cube", Obj("Bone", tank), -350f, 0f, 0f);
			cube.tag = "Trap_Tank";
			Box(cube, 700f, 40f, 120f);
			cube.AddComponent<NavMeshObstacle>();
			tank.AddComponent<Trap_Tank>();
			return root;
		}

		// Stands in a top corner (side 1 right, -1 left) with its switch at the bottom of that side
		// (Trap_Pencil's SwitchPos); launched, it stabs across the top of the field.
		static GameObject Pencil(string name, float side)
		{
			GameObject root = Obj(name);
			GameObject down = Obj("Pencil_Down", root);
			Skeleton(down, Art.Skeleton("Pencil_Down", "RC:0.6", "XH:1", "JH_XH:1", "JH_CF:1.2", "TC:0.6"), "RC");
			Sphere(down, 50f).center = new Vector3(-140f * side, -555f, 0f);
			GameObject up = Obj("Pencil_Up", root);
			Skeleton(up, Art.Skeleton("Pencil_Up", "RC:0.6", "XH:1", "JH_XH:1", "JH_CF:1.2:SH@0.4,ZD@0.5,SH_NO@0.9", "TC:0.6"), "RC");
			GameObject cube = Obj("Cube", Obj("ColliderBone", up), -350f * side, 0f);
			cube.tag = "Trap_Thorn";
			Box(cube, 700f, 80f, 40f);
			Image rate = Image("TrapRate", Obj("Bone", root));
			rate.fillAmount = 0f;
			root.AddComponent<Trap_Pencil>();
			return root;
		}

		static GameObject Car()
		{
			GameObject car = Obj("Trap_Car");
			car.tag = "Trap_Car";
			Skeleton(car, Art.Skeleton("Car", "ruchang:1", "xunhuan:1", "xunhuan_ren:1", "tuichang:1"), "ruchang");
			Box(car, 100f, 60f, 140f);
			GameObject energy = UI("Energy", car);
			Image("Energy_G", energy).gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(120f, 20f);
			Skeleton(Obj("Battery", car), Art.Skeleton("Battery", "RC:0.5", "XH:1", "XH2:1", "TC:0.5"), "RC");
			Obj("Cube", car).AddComponent<NavMeshObstacle>();
			car.AddComponent<Trap_Car>().m_ReaEnergy = new Sprite("RedEnergy");
			return car;
		}

		// Two hats; Hat1 stands on the right. Each one's weapon strikes beside it.
		static GameObject Hats()
		{
			SkeletonDataAsset hat = Art.Skeleton("Hat", "RC:1", "XH:1", "jin_ren:0.6", "chu_ren:1:SH_RC@0.3,SH_TC@0.6", "TC:0.8:MZ_TC@0.1");
			SkeletonDataAsset light = Art.Skeleton("HatLight", "RC:1", "XH:1", "jin_ren:0.6", "chu_ren:1", "TC:0.8");
			GameObject root = Obj("Trap_Hat");
			foreach (string name in new[] { "Hat1", "Hat2" })
			{
				GameObject h = Obj(name, root, name == "Hat1" ? 200f : -200f);
				h.tag = "Trap_Hat";
				Sphere(h, 45f);
				Skeleton(h, hat, "RC");
				GameObject weapon = Obj("Weapon", h);
				weapon.tag = "HatWeapon";
				Box(weapon, 240f, 240f, 40f);
				Skeleton(Obj("Light", h), light, "RC");
			}
			root.AddComponent<Trap_Hat>();
			return root;
		}
	}
}
