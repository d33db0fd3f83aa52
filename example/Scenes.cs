// The example host's scenes, built in code since no scene files exist: every object, prefab, tag,
// collider and inspector value the scripts read. Art and sound are blank placeholders named after
// the field they fill.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Load is the scene loader the host is given. Each scene is assembled from objects made in code,
/// and Fill supplies every look the scripts expect.
/// </summary>
public static class Scenes
{
	/// <summary>Where the score server listens and its secret key (settings; this machine by default).</summary>
	public static string scoreServer = Environment.GetEnvironmentVariable("HIGHSCORE_SERVER") ?? "http://127.0.0.1:8642/";
	public static string secretKey = Environment.GetEnvironmentVariable("HIGHSCORE_SECRET") ?? "secret";

	/// <summary>
	/// Sizes are keyed by field name. Any name not listed here gets 128x128 in Art.
	/// </summary>
	static readonly Dictionary<string, (int, int)> sizes = new Dictionary<string, (int, int)> {
		{ "backgroundTexture", (900, 600) }, { "splashTexture", (1024, 512) }, { "textTexture", (400, 80) },
		{ "leftArrowStyle", (64, 64) }, { "rightArrowStyle", (64, 64) }, { "mainButtonsStyle", (300, 80) },
	};

	public static void Load(string scene)
	{
		// An unknown scene name is only logged, and nothing is built.
		switch (scene) {
			case "splash": Fill(new GameObject("Splash").AddComponent<SplashScreen>()); break;
			case "mainMenu": MainMenu(); break;
			case "game": Game(); break;
			default: Debug.Log("No scene named " + scene); break;
		}
	}

	/// <summary>
	/// Trailing 0, 1 and 2 characters are stripped so that array elements share their field's size.
	/// "leftArrowStyle1" gets 64x64, and "splashTexture" gets 1024x512.
	/// </summary>
	static Texture2D Art(string name)
	{
		(int w, int h) = sizes.TryGetValue(name.TrimEnd('0', '1', '2'), out var s) ? s : (128, 128);
		return new Texture2D(w, h) { name = name };
	}

	/// <summary>
	/// The style carries the field name, and its normal background is a placeholder texture sized
	/// by Art.
	/// </summary>
	static GUIStyle Style(string name) { return new GUIStyle(name) { normal = { background = Art(name) } }; }

	/// <summary>Fills every empty art, sound, material, colour and style field of the component with a placeholder.</summary>
	static T Fill<T>(T c) where T : Component
	{
		// Only public instance fields are visited. Fields that are private or static keep their
		// values.
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			// A field counts as empty when it is null, or when it holds a Unity object that tests
			// false. Fields already set by the scene code are left alone.
			if (f.GetValue(c) != null && !(f.GetValue(c) is Object o && !o)) continue;
			// For an array field, the element type decides which placeholder is made.
			Type t = f.FieldType, e = t.IsArray ? t.GetElementType() : t;
			Func<string, object> make = null;
			if (e == typeof(Texture2D)) make = Art;
			else if (e == typeof(AudioClip)) make = name => new AudioClip { name = name };
			else if (e == typeof(Material)) make = name => new Material(name);
			else if (e == typeof(Color)) make = name => new Color(0.5f, 0.6f, 0.7f);
			else if (e == typeof(GUIStyle)) make = Style;
			else if (e == typeof(GUISkin)) make = name => new GUISkin { name = name };
			else if (e == typeof(PlatformTexture)) make = name => new PlatformTexture { phone = Art(name + "Phone"), desktop = Art(name) };
			else if (e == typeof(AudioSource) || e == typeof(Animation) || e == typeof(GUIText)) make = name => c.gameObject.AddComponent(e);
			else if (e == typeof(Renderer)) make = name => new GameObject(name).AddComponent<MeshRenderer>().Named(name);
			// Fields of any other type are left unchanged.
			if (make == null) continue;
			// A single field gets one placeholder named after the field.
			if (!t.IsArray) { f.SetValue(c, make(f.Name)); continue; }
			// Array fields always get three elements, named field plus index. A field "clips" gets
			// "clips0", "clips1" and "clips2".
			Array a = Array.CreateInstance(e, 3);
			for (int i = 0; i < a.Length; i++) a.SetValue(make(f.Name + i), i);
			f.SetValue(c, a);
		}
		return c;
	}

	/// <summary>
	/// Gives the renderer a new shared material named by the string, so each blank object can be
	/// told apart by its material name.
	/// </summary>
	static MeshRenderer Named(this MeshRenderer r, string material)
	{
		r.sharedMaterial = new Material(material);
		return r;
	}

	/// <summary>
	/// The position is set before parenting, and assigning transform.parent keeps the world
	/// position, so the given position is a world position.
	/// </summary>
	static GameObject Make(string name, string tag, Vector3 position, Transform parent = null)
	{
		GameObject g = new GameObject(name) { tag = tag };
		g.transform.position = position;
		g.transform.parent = parent;
		return g;
	}

	/// <summary>An object outside the scene, with a blank look, that the scripts instantiate.</summary>
	static GameObject Prefab(string name, string tag = "Untagged", float trigger = 0, float solid = 0)
	{
		// Each prefab is passed through Host.MakePrefab and gets a renderer whose material carries
		// the prefab's name.
		GameObject g = Host.MakePrefab(new GameObject(name) { tag = tag });
		g.AddComponent<MeshRenderer>().Named(name);
		// One sphere collider serves both cases. Its radius is trigger + solid, and it is a
		// trigger whenever trigger is above 0. "egg" gets a 0.5 trigger, and "trunk" gets a solid
		// 0.6 collider.
		if (trigger > 0 || solid > 0) {
			SphereCollider c = g.AddComponent<SphereCollider>();
			c.radius = trigger + solid;
			c.isTrigger = trigger > 0;
		}
		return g;
	}

	static T Prefab<T>(string name, string tag = "Untagged", float trigger = 0, float solid = 0) where T : Component
	{
		return Prefab(name, tag, trigger, solid).AddComponent<T>();
	}

	static GameObject Child(GameObject parent, GameObject prefab, Vector3 offset)
	{
		// The copy is placed at the parent's current position plus the offset. Parenting keeps
		// that world position, so the parent must already be where it belongs.
		GameObject g = Object.Instantiate(prefab, parent.transform.position + offset, Quaternion.identity) as GameObject;
		Host.MakePrefab(g);
		g.transform.parent = parent.transform;
		return g;
	}

	static void MainMenu()
	{
		GameObject menu = Make("Menu", "Untagged", Vector3.zero);
		menu.AddComponent<AudioSource>();
		MainMenuGUI gui = menu.AddComponent<MainMenuGUI>();
		gui.loadingText = Make("Loading", "Untagged", Vector3.zero).AddComponent<GUIText>();
		gui.loadingText.text = "Loading...";
		// loadingText is assigned before Fill, so Fill skips it and keeps the "Loading..." text
		// instead of adding a blank GUIText.
		Fill(gui);
		GameObject camera = Make("Main Camera", "MainCamera", Vector3.zero);
		camera.AddComponent<Camera>();
		camera.AddComponent<MenuCamera>().gui = gui;
		// The menu object also carries the score client.
		Scores(menu);
	}

	static void Scores(GameObject host)
	{
		// Both URLs start from scoreServer. The display URL names the global scoreboard as
		// HighscorePosting holds it.
		Highscores scores = host.AddComponent<Highscores>();
		scores.secretKey = secretKey;
		scores.addScoreUrl = scoreServer + "addscore?";
		scores.displayScoreUrl = scoreServer + "display?scoreboard=" + Board("globalScoreBoard");
	}

	/// <summary>A scoreboard name as HighscorePosting holds it.</summary>
	public static string Board(string constant)
	{
		// Reads the value of a non-public static field of HighscorePosting by reflection.
		return (string)typeof(HighscorePosting).GetField(constant, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
	}

	/// <summary>
	/// Sets the item's foam prefab and damage. Damage defaults to 0, which trunk, rock and bomb
	/// keep, while enemies here get 1.
	/// </summary>
	static T Item<T>(T item, FoamQuad foam, int damage = 0) where T : Item
	{
		item.foamPrefab = foam;
		item.damage = damage;
		return item;
	}

	/// <summary>
	/// The rider and the level are wired together first. The shared GUI and camera come next, and
	/// the stage sections come last.
	/// </summary>
	static void Game()
	{
		FoamQuad foam = Prefab<FoamQuad>("foam");

		// the rider
		GameObject riderObject = Make("Player", "Player", Vector3.zero);
		riderObject.AddComponent<Rigidbody>();
		// The rider has a dynamic rigidbody and a solid sphere collider of radius 0.6.
		riderObject.AddComponent<SphereCollider>().radius = 0.6f;
		Player player = riderObject.AddComponent<Player>();
		player.forwardForce = 7;
		player.jumpForce = 300;
		// turtleFoam is a scene object, not a prefab, so it is made with Make rather than Prefab.
		player.turtleFoam = Make("turtleFoam", "Untagged", Vector3.zero);
		player.turtleFoam.AddComponent<MeshRenderer>().Named("turtleFoam");
		player.hitWaterFoam = Prefab("hitWaterFoam");
		GameObject tornadoObject = Make("Tornado", "Untagged", Vector3.zero);
		// A kinematic rigidbody lets the tornado's trigger report OnTriggerEnter without falling
		// under gravity.
		tornadoObject.AddComponent<Rigidbody>().isKinematic = true;
		SphereCollider tornadoTrigger = tornadoObject.AddComponent<SphereCollider>();
		tornadoTrigger.radius = 2;
		tornadoTrigger.isTrigger = true;
		player.tornado = tornadoObject.AddComponent<Tornado>();
		player.thunderPrefab = Prefab<Thunder>("thunder");
		player.thunderPrefab.gameObject.AddComponent<MeshFilter>();
		player.bigThunderPrefab = Prefab<BigThunder>("bigThunder");
		player.bigThunderPrefab.gameObject.AddComponent<MeshFilter>();
		player.foamPrefab = foam;
		player.lostEggPrefab = Prefab<LostEgg>("lostEgg");
		player.lostEggPrefab.gameObject.AddComponent<Rigidbody>();
		// Fill runs after the explicit assignments, so only the fields still empty receive
		// placeholders.
		Fill(player);

		// the level and its prefabs
		Level level = Make("Level", "Untagged", Vector3.zero).AddComponent<Level>();
		player.level = level;
		level.itemGap = 3;
		level.sectionPrefab = Prefab<LevelSection>("section");
		level.eggPrefab = Prefab<Egg>("egg", "egg", 0.5f);
		// Each ref field holds the GameObject of the same prefab that the typed field holds.
		level.refEgg = level.eggPrefab.gameObject;
		level.trunkPrefab = Item(Prefab<Trunk>("trunk", "trunk", 0, 0.6f), foam);
		level.refTrunk = level.trunkPrefab.gameObject;
		// refOctopus holds an Octopus prefab, while octopusPrefab is a separate TrunkOctopus
		// prefab. Both are tagged "octopus".
		level.refOctopus = Item(Prefab<Octopus>("octopus", "octopus", 0.6f), foam, 1).gameObject;
		level.octopusPrefab = Item(Prefab<TrunkOctopus>("trunkOctopus", "octopus", 0.6f), foam, 1);
		RockObstacle rock = Item(Prefab<RockObstacle>("rock", "rock", 0, 0.8f), foam);
		rock.models = new[] { Prefab("rockModel1"), Prefab("rockModel2") };
		rock.birdPrefab = Item(Prefab<Bird>("bird", "bird", 0.4f), foam, 1);
		// The bird is given no foam, unlike the other items.
		rock.birdPrefab.foamEnabled = false;
		rock.fragmentedRockPrefab = Prefab<FragmentedRock>("fragmentedRock");
		level.rockObstaclePrefab = rock;
		level.refRock = rock.gameObject;
		ExplosiveFish fish = Item(Prefab<ExplosiveFish>("bombFish", "explosiveFish", 0, 0.5f), foam, 1);
		Rigidbody fishBody = fish.gameObject.AddComponent<Rigidbody>();
		// Without gravity and with drag 1, the fish stays at its height and any push it gets dies
		// away over time.
		fishBody.useGravity = false;
		fishBody.drag = 1;
		level.explosiveFishPrefab = fish;
		level.refBombFish = fish.gameObject;
		SpinningShark spinning = Item(Prefab<SpinningShark>("spinningShark", "shark", 0.5f), foam, 1);
		spinning.proximityTriggerRadius = 3;
		spinning.gameObject.AddComponent<Animation>();
		spinning.gameObject.AddComponent<Rigidbody>().useGravity = false;
		level.spinningSharkPrefab = spinning;
		level.refSpinnningShark = spinning.gameObject;
		level.facingSharkPrefab = Item(Prefab<FacingShark>("facingShark", "shark", 0.5f), foam, 1);
		level.eelPrefab = Item(Prefab<Eel>("eel", "eel", 0.5f), foam, 1);
		level.frontalEelPrefab = Item(Prefab<FrontalEel>("frontalEel", "eel", 0.5f), foam, 1);
		level.bombPrefab = Item(Prefab<Bomb>("bomb", "Untagged", 0, 0.5f), foam);
		level.loopingPrefab = Prefab<Looping>("looping", "slide", 0, 2);
		level.jumpPrefab = Prefab<JumpRock>("jumpRock", "solid", 0, 1);
		level.jumpBoost3prefab = Prefab<JumpBoost3>("jumpBoost3", "jumpBoost", 1);
		level.jumpBoost8prefab = Prefab<JumpBoost8>("jumpBoost8", "jumpBoost", 1);
		level.speedBoostPrefab = Prefab<SpeedBoost>("speedBoost", "speedBoost", 1);
		level.mountainPrefab = Prefab<Mountain>("mountain");
		level.eggFxPrefab = Prefab<EggFx>("eggFx");
		Delimiter pillar = Prefab<Pillar>("pillar"), torch = Prefab<Torch>("torch"), rockDelimiter = Prefab<RockDelimiter>("rockDelimiter");
		level.rafterPrefab = Prefab<Rafter>("rafter");
		level.refDelimiters = new Delimiter[] { pillar, level.rafterPrefab, torch, rockDelimiter };
		// Every border piece may be jittered by 0.3 on x and z. PlaceDelimiter reads those two
		// components, and the 0.2 on y is for RockDelimiter.
		foreach (Delimiter d in level.refDelimiters) d.offsetRange = new Vector3(0.3f, 0.2f, 0.3f);
		GameObject finish = Prefab("finishLine", "Finish");
		BoxCollider finishTrigger = finish.AddComponent<BoxCollider>();
		// The finish line is a 30-wide, 6-high, 1-deep trigger box tagged "Finish".
		finishTrigger.size = new Vector3(30, 6, 1);
		finishTrigger.isTrigger = true;
		level.refFinishLine = finish;
		level.islandPrefab = Prefab<Island>("island");
		level.islandPrefab.models = new[] { Prefab("islandModel1"), Prefab("islandModel2") };
		// ObjectManager.Initialize makes its copies at the manager's position, so pooled islands
		// wait 100 units below the water until Next hands them out and they are moved.
		level.islandManager = Make("Islands", "Untagged", new Vector3(0, -100, 0)).AddComponent<ObjectManager>();
		level.islandManager.model = level.islandPrefab;
		level.delimiterManager = Make("Delimiters", "Untagged", new Vector3(0, -100, 0)).AddComponent<ObjectManager>();
		Fill(level);

		// screen, camera and shared looks
		GameObject guiObject = Make("InGameGUI", "Untagged", Vector3.zero);
		// The level and the rider share one InGameGUI. Fill gives it whatever looks it lacks.
		level.gui = player.gui = Fill(guiObject.AddComponent<InGameGUI>());
		// The camera starts 15 units behind and 2 above the origin. PlayerCamera then follows with
		// the offsets set below.
		GameObject cameraObject = Make("Main Camera", "MainCamera", new Vector3(0, 2, -15));
		cameraObject.AddComponent<Camera>();
		PlayerCamera playerCamera = cameraObject.AddComponent<PlayerCamera>();
		playerCamera.positionOffset = new Vector3(0, 2, -5);
		playerCamera.targetOffset = new Vector3(0, 0.5f, 3);
		playerCamera.rollFactor = 10;
		// The speed effect is parented to the camera, so it moves with it.
		playerCamera.speedFx = Make("SpeedFx", "Untagged", Vector3.zero, cameraObject.transform).AddComponent<SpeedFx>();
		playerCamera.speedFx.gameObject.AddComponent<MeshRenderer>().Named("speedFx");
		level.mainCamera = cameraObject.transform;
		Fill(Make("SharedMaterials", "Untagged", Vector3.zero).AddComponent<SharedMaterials>());
		// The race screen carries its own score client, as the menu does.
		Scores(guiObject);

		// the stage: section prefabs laid every StageSection.length units
		Stage(player, foam, level);
	}

	static void Stage(Player player, FoamQuad foam, Level level)
	{
		JumpBoost jumpBoost = Prefab<JumpBoost>("jumpBoost", "jumpBoost", 1);
		jumpBoost.force = 8;
		// Each section's patterns ring one of three bonuses by section index. Section 4 gets
		// bonuses[1], the heart.
		GameObject[] bonuses = { level.speedBoostPrefab.gameObject, Prefab("heart", "heart", 0.6f), jumpBoost.gameObject };
		GameObject cameraView = Prefab("cameraView", "cameraView");
		// The camera view is a 6x8x6 trigger zone tagged "cameraView".
		BoxCollider zone = cameraView.AddComponent<BoxCollider>();
		zone.size = new Vector3(6, 8, 6);
		zone.isTrigger = true;
		Shark shark = Item(Prefab<Shark>("shark", "shark", 0.5f), foam, 1);
		shark.proximityTriggerRadius = 3;
		shark.gameObject.AddComponent<Animation>();
		shark.gameObject.AddComponent<Rigidbody>().useGravity = false;
		SurroundedBonus powerRing = Prefab<SurroundedBonus>("powerRing");
		// The super power boost has a solid collider of radius 2 and a kinematic rigidbody, so
		// physics does not move it.
		powerRing.bonus = Prefab<SuperPowerBoost>("superPowerBoost", "Untagged", 0, 2).gameObject;
		powerRing.bonus.AddComponent<Rigidbody>().isKinematic = true;
		// The power ring alternates trunks and sharks around its bonus.
		powerRing.obstacles = new[] { level.refTrunk, shark.gameObject, level.refTrunk, shark.gameObject };
		GameObject[] obstacles = { level.refTrunk, level.refOctopus, shark.gameObject };

		// each section's patterns ring its own kind of bonus with obstacles that grow with the level
		Stage stage = Make("Stage", "Untagged", Vector3.zero).AddComponent<Stage>();
		stage.sections = new StageSection[12];
		for (int i = 0; i < stage.sections.Length; i++) {
			GameObject[] patterns = new GameObject[6];
			for (int k = 0; k < patterns.Length; k++) {
				SurroundedBonus ring = Prefab<SurroundedBonus>("pattern" + k);
				ring.bonus = bonuses[i % bonuses.Length];
				ring.radius = 2.5f;
				// Pattern k uses obstacles[k / 2], so patterns 0–1 use the trunk, 2–3 the octopus
				// and 4–5 the shark. The third slot is null. Pattern 3 gets trunk, octopus, null,
				// octopus.
				ring.obstacles = new[] { level.refTrunk, obstacles[k / 2], null, obstacles[k / 2] };
				patterns[k] = ring.gameObject;
			}
			StageSection section = Prefab<StageSection>("stageSection" + i);
			GameObject root = section.gameObject;
			// The section is placed before its children are attached, because Child offsets from
			// the parent's current position. Section 2 sits at z = 2 * StageSection.length.
			root.transform.position = Vector3.forward * i * StageSection.length;
			Child(root, Prefab<PatternSpawner>("patternSpawner").gameObject, new Vector3(0, 0, 17)).GetComponent<PatternSpawner>().patterns = patterns;
			// The power ring and camera view prefabs are shared, and each section gets its own
			// copy through Child.
			Child(root, powerRing.gameObject, new Vector3(-9, 0, 28));
			Child(root, cameraView, new Vector3(9, 3, 30));
			Child(root, level.eelPrefab.gameObject, new Vector3(-5, 0, 8));
			// Both island kinds reuse the island prefab's model list.
			Child(root, Prefab<IslandObstacle>("islandObstacle").gameObject, new Vector3(-12, 0, 5)).GetComponent<IslandObstacle>().models = level.islandPrefab.models;
			Child(root, Prefab<IslandLow>("islandLow").gameObject, new Vector3(12, 0, 25)).GetComponent<IslandLow>().models = level.islandPrefab.models;
			Child(root, level.mountainPrefab.gameObject, new Vector3(-60, 0, 20));
			// The sandbank is given the rider's transform.
			Child(root, Prefab<Sandbank>("sandbank").gameObject, new Vector3(8, 0, 10)).GetComponent<Sandbank>().player = player.transform;
			stage.sections[i] = section;
		}
	}
}
