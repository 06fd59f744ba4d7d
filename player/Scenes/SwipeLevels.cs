using System;
using System.Collections.Generic;
using LANNEVAN.Sound;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// The slicing levels (Level1-1, 1-2, 1-4, 2-1, 2-2, 2-4, 3-1, 3-2, 3-4): the Main Camera with SndMan and the level's
	/// class (its CharacterUIRecord and the ItemRecords it spawns), CanvasOverlay with btnPause, ScoreUI (the reaction
	/// manifest, a Text, the PortraitReaction); the HUDTimer, ScoreTextPrefab and CameoPopup prefabs. Items are
	/// ItemRecords named by StringLookup's ids, typed by SwipeType; their prefab carries a collider and a renderer
	/// (SpawnWaveSystem adds Swipeable and SimPhysics), and their destruct prefab two halves with SimPhysics.
	/// </summary>
	public static class SwipeLevels
	{
		static readonly Dictionary<string, ItemRecord> _items = new Dictionary<string, ItemRecord>();

		public static void Register()
		{
			Level("Level1-1", typeof(Level11), "leo", "mouser", "bomb", "leoPowerup");
			Level("Level1-2", typeof(Level12), "leo", "mouser", "bomb", "leoPowerup");
			Level("Level1-4", typeof(Level14), "leo", "mouser", "waterBalloon", "bomb", "leoPowerup");
			Level("Level2-1", typeof(Level21), "mikey", "mouser", "giantWaterBalloon", "bomb", "mikePowerup");
			Level("Level2-2", typeof(Level22), "mikey", "mouser", "footbot", "mikePowerup");
			Level("Level2-4", typeof(Level24), "mikey", "mouser", "footbot", "pizzaShake", "mikePowerup");
			Level("Level3-1", typeof(Level31), "raph", "mouser", "crate", "bomb", "raphPowerup");
			Level("Level3-2", typeof(Level32), "raph", "mouser", "crate", "kraangOrb", "bomb", "raphPowerup");
			Level("Level3-4", typeof(Level34), "raph", "mouser", "kraang", "bomb", "raphPowerup");

			var timer = Engine.Prefab("HUDTimer");
			timer.AddComponent<Image>();
			Player.Build.Add<Image>("Fill", timer.transform).fillAmount = 0;
			Engine.RegisterResource("HUDTimer", timer);

			var scoreText = Engine.Prefab("ScoreTextPrefab");
			scoreText.AddComponent<Text>();
			Engine.RegisterResource("ScoreTextPrefab", scoreText);

			var cameo = Engine.Prefab("CameoPopup");
			cameo.AddComponent<Image>();
			cameo.AddComponent<CameoPopup>();
			Engine.RegisterResource("CameoPopup", cameo);
		}

		static void Level(string name, Type level, string character, params string[] items)
		{
			Engine.RegisterScene(name, () => Tutorials.Add(name, Build(level, character, items)));
		}

		internal static SwipeLevelSystems Build(Type levelType, string character, string[] items)
		{
			Boot.LoadLocale();
			var camera = Player.Build.MainCamera();
			var sounds = camera.gameObject.AddComponent<SndMan>();
			var level = (SwipeLevelSystems)camera.gameObject.AddComponent(levelType);
			level.characterUI = Character(character);
			level.startingSwipeables = Array.ConvertAll(items, Item);

			var canvas = Player.Build.CanvasOverlay();

			var scoreUI = Player.Build.Object("ScoreUI", canvas.transform, typeof(RectTransform)).AddComponent<ScoreUI>();
			scoreUI.systems = level;
			scoreUI.m_reactionManifest = Reactions(character);
			Player.Build.Text("Score", scoreUI.transform, "0");
			var portrait = Player.Build.Add<Image>("Portrait", scoreUI.transform).gameObject.AddComponent<PortraitReaction>();
			portrait.m_sndMan = sounds;
			return level;
		}

		/// <summary>The character's record: its name as the session keeps it, its sword colors and slice sounds.</summary>
		static CharacterUIRecord Character(string name)
		{
			var record = ScriptableObject.CreateInstance<CharacterUIRecord>();
			record.name = name;
			record.characterName = name;
			record.swordStartColor = Color.white;
			record.swordEndColor = Color.blue;
			record.swordHitSound = new[] { new AudioClip("SFX/slice1", 0.3f), new AudioClip("SFX/slice2", 0.3f) };
			record.turtleHeadSprites = new Sprite[0];
			return record;
		}

		/// <summary>The portrait (the character's face) reacts to the level's lines; a cameo pops in on the humorous one.</summary>
		static TurtleReactionManifest Reactions(string character)
		{
			return Player.Build.Reactions(character == "mikey" ? CameoTurtle.Mikey : character == "raph" ? CameoTurtle.Raph : CameoTurtle.Leo,
				new TurtleReactionData { voFile = "intro", reaction = TurtleReaction.Happy },
				new TurtleReactionData { voFile = "end_approaching", reaction = TurtleReaction.Battle },
				new TurtleReactionData { voFile = "gameplay_humorous", reaction = TurtleReaction.Silly, reactionType = TurtleReactionType.Cameo, cameoTurtle = CameoTurtle.Donnie });
		}

		/// <summary>The item named by its StringLookup id, made once: its type, swipes, bursts and prefabs.</summary>
		internal static ItemRecord Item(string id)
		{
			ItemRecord record;
			if (_items.TryGetValue(id, out record))
				return record;
			record = ScriptableObject.CreateInstance<ItemRecord>();
			record.name = id;
			record.id = id;
			record.type = SwipeType.Standard;
			record.startResource = Piece(id, 1.4f);
			record.destructResource = Engine.Prefab(id + "Sliced");
			if (id.EndsWith("Powerup"))
			{
				record.type = SwipeType.Powerup;
				AreaEffect(record, 4, "Powerup").setNumSwipesToZero = true;
			}
			else
				Halves(record.destructResource, id, 0.7f);
			switch (id)
			{
				case "bomb": record.type = SwipeType.SmokeBomb; break;
				case "footbot":
				case "pizzaShake": record.type = SwipeType.Juggle; record.minSwipes = 3; record.maxSwipes = 4; break;
				case "kraangOrb": record.type = SwipeType.KraangOrb; record.massMultiplyer = 0; record.startResource.AddComponent<KraangOrb>(); break;
				case "giantWaterBalloon": Burst(record, 2, 4, "waterBalloon"); break;
				case "crate": Burst(record, 2, 4, "mutagen", "kraangDroid"); break;
			}
			_items[id] = record;
			return record;
		}

		static void Burst(ItemRecord record, int min, int max, params string[] ids)
		{
			record.burstables = Array.ConvertAll(ids, Item);
			record.minBurstSpawn = min;
			record.maxBurstSpawn = max;
		}

		/// <summary>
		/// The area of effect on the item's destruct prefab, made with the radius and trigger name given unless it has one
		/// (a record is made once, and its builders run again on each load).
		/// </summary>
		internal static AreaOfEffect AreaEffect(ItemRecord record, float radius, string triggerName)
		{
			var aoe = record.destructResource.GetComponent<AreaOfEffect>();
			if (aoe == null)
			{
				aoe = record.destructResource.AddComponent<AreaOfEffect>();
				aoe.radius = radius;
				aoe.triggerName = triggerName;
			}
			return aoe;
		}

		/// <summary>The two halves, each of the given size, that a sliced item leaves: they fall (SimPhysics).</summary>
		internal static void Halves(GameObject destructResource, string id, float size)
		{
			for (int i = 0; i < 2; i++)
			{
				var half = Piece(id + "Half", size);
				half.AddComponent<SimPhysics>();
				half.transform.SetParent(destructResource.transform, false);
			}
		}

		/// <summary>A prefab of the given size with a box collider and a renderer (the depth sort reads its bounds).</summary>
		internal static GameObject Piece(string name, float size)
		{
			var go = Engine.Prefab(name);
			go.AddComponent<BoxCollider>().size = new Vector3(size, size, 0.5f);
			go.AddComponent<SpriteRenderer>();
			return go;
		}
	}
}
