using System.IO;
using LANNEVAN.Sound;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// Level2-3, the pizza launcher (story, and the dojo's pizza game): the Main Camera (16 by 12 units, the ground at
	/// y 0) with SndMan, the PizzaLauncherSpawnController and its three tiers of ParachuteFootBotPattern, and
	/// PizzaLauncherLevelSystems (with the tutorial's recorded input); Root/PizzaLauncher at the bottom left (PizzaLauncher,
	/// its Animator and aim sounds, ShootPosition with the aim ParticleSystem); ProjectileContainer; CanvasOverlay with
	/// btnPause at the top right and ScoreUIPizzaLauncher (score text, strike sound, the three strikes shown in the
	/// dojo). Prefabs: PizzaProjectilePrefab, ParachuteFootBot, the hit and trail particles, the tutorial hand.
	/// </summary>
	public static class Pizza
	{
		public static void Register()
		{
			Engine.RegisterScene("Level2-3", Build);

			var pizza = Engine.Prefab("PizzaProjectilePrefab");
			pizza.AddComponent<SphereCollider>().radius = 0.5f;
			pizza.AddComponent<SpriteRenderer>();
			var projectile = pizza.AddComponent<PizzaProjectile>();
			projectile.m_sfxHits = new AudioSource[3];
			for (int i = 0; i < 3; i++)
				projectile.m_sfxHits[i] = Sound(pizza.transform, "SFX/pizza_hit" + (i + 1), false);
			Engine.RegisterResource("PizzaProjectilePrefab", pizza);

			var footbot = Engine.Prefab("ParachuteFootBot");
			footbot.tag = "ParachuteFootBot";
			footbot.AddComponent<BoxCollider>().size = new Vector3(1.2f, 1.2f, 0.5f);
			footbot.AddComponent<PizzaLauncherFootbot>();
			Player.Build.Add<SkeletonAnimation>("Skeleton", footbot.transform);
			Engine.RegisterResource("ParachuteFootBot", footbot);

			var hit = Engine.Prefab("Particles_PizzaLauncherHit");
			var burst = hit.AddComponent<ParticleSystem>();
			burst.loop = false;
			burst.duration = 1f;
			hit.AddComponent<PlayParticleThenDestroy>();
			Engine.RegisterResource("Particles_PizzaLauncherHit", hit);

			var trail = Engine.Prefab("Particles_ParachuteFootbotTrail");
			trail.AddComponent<ParticleSystem>();
			Engine.RegisterResource("Particles_ParachuteFootbotTrail", trail);

			var hand = Engine.Prefab("TutorialHandResource");
			Player.Build.Add<SpriteRenderer>("TutorialHand", hand.transform);
			Player.Build.Add<SpriteRenderer>("TutorialHandPress", hand.transform);
			Engine.RegisterResource("TutorialHandResource", hand);
		}

		static void Build()
		{
			Boot.LoadLocale();
			var camera = Player.Build.MainCamera();
			camera.orthographicSize = 6;
			camera.transform.position = new Vector3(0, 6, -10);
			camera.gameObject.AddComponent<SndMan>();
			var spawn = camera.gameObject.AddComponent<PizzaLauncherSpawnController>();
			var patterns = Player.Build.Object("SpawnPatterns", camera.transform);
			spawn.m_spawnPatternsBasic = Tier("Basic", patterns.transform, 2f, 2f, 0f,
				new[] { V(1, 12), V(4, 12.5f), V(6.5f, 12) },
				new[] { V(2, 12), V(5.5f, 12) });
			spawn.m_spawnPatternsIntermediate = Tier("Intermediate", patterns.transform, 2.5f, 1.5f, 1f,
				new[] { V(0, 12), V(2.5f, 13), V(5, 12), V(7, 13) },
				new[] { V(1.5f, 12), V(3.5f, 13.5f), V(6, 12.5f) });
			spawn.m_spawnPatternsAdvanced = Tier("Advanced", patterns.transform, 3f, 1f, 1.5f,
				new[] { V(-1, 12), V(1, 13), V(3, 12), V(5, 13), V(7, 12) },
				new[] { V(0.5f, 12), V(2, 13.5f), V(4, 12.5f), V(6, 13.5f) });

			var launcherRoot = Player.Build.Object("Root");
			var launcher = Player.Build.Object("PizzaLauncher", launcherRoot.transform);
			launcher.transform.position = new Vector3(-6, 1, 0);
			launcher.transform.eulerAngles = new Vector3(0, 0, 45);
			launcher.AddComponent<Animator>();
			var shoot = Player.Build.Object("ShootPosition", launcher.transform);
			shoot.transform.localPosition = new Vector3(1, 0, 0);
			Player.Build.Add<ParticleSystem>("AimParticles", shoot.transform);
			var pizzaLauncher = launcher.AddComponent<PizzaLauncher>();
			pizzaLauncher.m_sfxAimUp = Sound(launcher.transform, "SFX/launcher_aim_up", true);
			pizzaLauncher.m_sfxAimDown = Sound(launcher.transform, "SFX/launcher_aim_down", true);
			pizzaLauncher.m_sfxLauncherBounce = Sound(launcher.transform, "SFX/launcher_bounce", false);
			Player.Build.Object("ProjectileContainer");

			var canvas = Player.Build.CanvasOverlay();
			canvas.transform.Find("btnPause").position = new Vector3(984, 728, 0);

			var scoreUI = Player.Build.Object("ScoreUIPizzaLauncher", canvas.transform, typeof(RectTransform));
			Player.Build.Text("Score", scoreUI.transform, "0");
			var strike = scoreUI.AddComponent<AudioSource>();
			strike.playOnAwake = false;
			strike.clip = new AudioClip("SFX/pizza_strike", 0.5f);
			var strikes = Player.Build.Object("Strikes", scoreUI.transform, typeof(RectTransform));
			strikes.SetActive(false);
			var score = scoreUI.AddComponent<ScoreUIPizzaLauncher>();
			score.m_reactionManifest = Reactions();
			score.m_strikes = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				var image = Player.Build.Add<Image>("Strike" + (i + 1), strikes.transform);
				image.enabled = false;
				score.m_strikes[i] = image.gameObject;
			}

			// Last, so its systems find every object above as they initialize.
			camera.gameObject.AddComponent<PizzaLauncherLevelSystems>().tutorialPlayback = new TextAsset(TutorialPlayback());
		}

		static Vector3 V(float x, float y)
		{
			return new Vector3(x, y, 0);
		}

		/// <summary>A tier's container: one child ParachuteFootBotPattern a pattern, the robots' spawn points.</summary>
		static GameObject Tier(string name, Transform parent, float speed, float timeToSlow, float drift, params Vector3[][] patterns)
		{
			var tier = Player.Build.Object(name, parent);
			for (int i = 0; i < patterns.Length; i++)
			{
				var pattern = Player.Build.Add<ParachuteFootBotPattern>(name + i, tier.transform);
				pattern.m_footbotPositions = patterns[i];
				pattern.m_speedScale = speed;
				pattern.m_timeToSlow = timeToSlow;
				pattern.m_driftScale = drift;
			}
			return tier;
		}

		static AudioSource Sound(Transform parent, string clip, bool loop)
		{
			var source = Player.Build.Add<AudioSource>(clip.Substring(4), parent);
			source.clip = new AudioClip(clip, loop ? 1f : 0.3f);
			source.loop = loop;
			source.playOnAwake = loop;
			source.mute = loop;
			return source;
		}

		/// <summary>Mikey's face in the corner; a cameo pops in on the humorous line.</summary>
		static TurtleReactionManifest Reactions()
		{
			return Player.Build.Reactions(CameoTurtle.Mikey,
				new TurtleReactionData { voFile = "gameplay_humorous", reaction = TurtleReaction.Silly, reactionType = TurtleReactionType.Cameo, cameoTurtle = CameoTurtle.Donnie });
		}

		/// <summary>
		/// The tutorial's demonstration, in steps from when it starts: a drag to the right lowers the launcher from 45 to
		/// about 20 degrees, then, once the first robot has come down, a tap fires at it.
		/// </summary>
		static byte[] TutorialPlayback()
		{
			var stream = new MemoryStream();
			var writer = new BinaryWriter(stream);
			int frame = 0;
			writer.Write(frame); writer.Write(-3f); writer.Write(3f); writer.Write(1);
			for (int i = 1; i <= 10; i++)
			{
				frame += 3;
				writer.Write(frame); writer.Write(-3f + 2 * i); writer.Write(3f); writer.Write(1);
			}
			frame += 3;
			writer.Write(frame); writer.Write(7f); writer.Write(3f); writer.Write(0);
			foreach (int step in new[] { 310, 314 })
			{
				writer.Write(step); writer.Write(3f); writer.Write(4f); writer.Write(step == 310 ? 1 : 0);
			}
			return stream.ToArray();
		}
	}
}
