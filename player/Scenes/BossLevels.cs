using System;
using RenroLia.Splines;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The boss levels (Level1-5, 2-5, 3-5): a slicing level as SwipeLevels builds it, with the level's BossLevelSystems
	/// class, and "Boss": its BossView, the character (SkeletonAnimation with the SpawnItemNow event on its attack
	/// animation, bone "ItemSlot", a Swipeable of type Boss and a collider), "CharacterPaths" (three splines joining three
	/// jump points at y = 1) and the background that swaps when the boss is vulnerable. The attack item is thrown at the
	/// player; the end item is a juggled item whose destruct prefab carries the "bossVulnerable" area of effect.
	/// </summary>
	public static class BossLevels
	{
		public static void Register()
		{
			Level("Level1-5", typeof(Level15), "leo", "shuriken", "iceCreamKitty", "mouser", "bomb", "leoPowerup");
			Level("Level2-5", typeof(Level25), "mikey", "net", "sprayCheese", "mouser", "footbot", "bomb", "mikePowerup");
			Level("Level3-5", typeof(Level35), "raph", "krangPrimeCrate", "giantPizzaShake", "mouser", "kraang", "bomb", "raphPowerup");
		}

		static void Level(string name, Type level, string character, string attack, string end, params string[] items)
		{
			Engine.RegisterScene(name, () => Build(name, level, character, attack, end, items));
		}

		static void Build(string name, Type levelType, string character, string attack, string end, string[] items)
		{
			var level = (BossLevelSystems)SwipeLevels.Build(levelType, character, items);
			var view = Player.Build.Add<BossView>("Boss");
			level.boss = view;
			level.endItem = EndItem(end);
			view.attackSpawnable = SwipeLevels.Item(attack);
			view.endPrefabToAttach = Engine.Prefab(end + "OnBoss");
			view.endPrefabBoneToFollow = "ItemSlot";
			view.spawnableShouldRotate = true;
			view.jumpSound = new AudioClip("SFX/bossJump", 0.5f);
			view.landSound = new AudioClip("SFX/bossLand", 0.5f);
			view.hitSound = new AudioClip("SFX/bossHit", 0.5f);

			var skeleton = Player.Build.Add<SkeletonAnimation>("Character", view.transform);
			view.character = skeleton;
			skeleton.animationName = "Idle";
			skeleton.loop = true;
			skeleton.AddEvent("SpawnItem", 0.5f, "SpawnItemNow");
			skeleton.skeleton.FindBone("ItemSlot").y = 1;
			skeleton.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 3, 0.5f);
			skeleton.gameObject.AddComponent<Swipeable>().type = SwipeType.Boss;

			var paths = Player.Build.Object("CharacterPaths", view.transform);
			Path(paths.transform, -4, 0);
			Path(paths.transform, 0, 4);
			Path(paths.transform, -4, 4);

			var background = Player.Build.Add<SpriteRenderer>("Background", view.transform);
			background.transform.position = new Vector3(0, 0, 5);
			background.sprite = Resources.Load<Sprite>(name + "Background");
			background.gameObject.AddComponent<BackgroundVariant>().variant = Resources.Load<Sprite>(name + "BackgroundVulnerable");
		}

		/// <summary>A jump from (x1, 1) to (x2, 1), arched 3 units high.</summary>
		static void Path(Transform parent, float x1, float x2)
		{
			Player.Build.Add<Spline>("Spline", parent).points = new[]
			{
				new Vector3(x1, 1, 0), new Vector3(x1, 4, 0), new Vector3(x2, 4, 0), new Vector3(x2, 1, 0),
			};
		}

		/// <summary>The end item: juggled three times; its pieces' shell makes the boss vulnerable.</summary>
		static ItemRecord EndItem(string id)
		{
			var record = SwipeLevels.Item(id);
			record.type = SwipeType.Juggle;
			record.minSwipes = record.maxSwipes = 3;
			SwipeLevels.AreaEffect(record, 1, "bossVulnerable");
			return record;
		}
	}
}
