using UnityEngine;
using static Build;

/// <summary>
/// The engine's part for the game's first scenes: the prefabs that the scripts load, and the levels Menu and L01
/// with the objects, names, tags and children that their scripts look up.
/// </summary>
public static class Levels {
	public static void Register() {
		Engine.AddLevel("Menu", Menu);
		Engine.AddLevel("L01", L01);
		Prefab("Cursor_prefab", CursorPrefab());
		GameObject light = Obj("Cursor_light");
		Add<Light>(light);
		Add<CursorLight>(light);
		Particles("sparks", light.transform);
		Prefab("Cursor_light", light);
		GameObject theme = Obj("MainThemeSong");
		Add<AudioSource>(theme).clip = Sound("theme", 120);
		Add<ThemeSong>(theme);
		Prefab("MainThemeSong", theme);
		GameObject logo = Obj("Logo");
		Add<MeshRenderer>(Obj("logoPlane", default, logo.transform));
		Add<Logo>(logo.transform.GetChild(0).gameObject);
		Prefab("Logo", logo);
		GameObject credits = Obj("Credits");
		Add<MeshRenderer>(credits);
		Add<Logo>(credits).credits = true;
		Prefab("Credits", credits);
		Prefab("Twinkle", Add<ParticleEmitter>(Obj("Twinkle")).gameObject);
		Prefab("Stone_particle", Add<ParticleEmitter>(Obj("Stone_particle")).gameObject);
		Prefab("Movable_prefab", Part("Movable_prefab"));
		Prefab("Fuel_prefab", Part("Fuel_prefab"));
		GameObject rock = Obj("Rock_physics");
		Add<MeshRenderer>(rock);
		Add<Rigidbody>(rock);
		Add<RockPhysics>(rock);
		Prefab("Rock_physics", rock);
		AudioSource cave = Add<AudioSource>(Obj("Ambient_cave"));
		cave.clip = Sound("cave", 60);
		Prefab("Ambient_cave", cave.gameObject);
	}

	static void Prefab(string name, GameObject go) { Engine.AddPrefab("_Prefabs/" + name, go); }

	/// <summary>A part that the player carries: a block with a body that keeps to z 0 and gets its stone particles.</summary>
	static GameObject Part(string name) {
		GameObject block = Obj(name, default, null, "Movable");
		Box(block, V(1, 1, 1));
		Add<Rigidbody>(block);
		Add<SetZtoZero>(block);
		Add<Movable>(block);
		return block;
	}

	public static GameObject CursorPrefab() {
		GameObject cursor = Obj("Cursor_prefab", default, null, "Cursor");
		cursor.layer = 2;
		Add<Rigidbody>(cursor).useGravity = false;
		Box(cursor, V(0.5f, 0.5f, 0.5f));
		Add<CursorPhysicsCheck>(cursor);
		Particles("sparks", cursor.transform);
		return cursor;
	}

	/// <summary>The title screen: the intro text in the middle of the screen, the exit below it, the ship and the second camera.</summary>
	public static void Menu() {
		Cam("Main Camera", V(0, 0, -10), true, "MainCamera");
		Clips(Cam("Camera2", V(0, 5, -30), false).gameObject, "intro_cutScene_cam2", 10);
		Clips(Obj("starFall", V(0, 20, 10)), "intro_cutScene_starFall", 5);
		GameObject ship = Obj("GrL_Ship", V(0, 0, 10));
		Clips(ship, "intro_cutScene01", 24);
		AudioSource engine = Add<AudioSource>(ship);
		engine.clip = Sound("shipEngine", 24);
		engine.playOnAwake = false;
		Obj("hull", ship.transform.position, ship.transform);
		Particles("jetEngine", ship.transform);
		Add<MeshRenderer>(Obj("fadePlane", V(0, 0, -9))).material.color = new Color(0, 0, 0, 0);
		Box(Obj("IntroText", V(0, 0), null, "IntroText"), V(6, 1, 0.2f));
		Add<MeshRenderer>(Obj("clickHere", V(0, 0), GameObject.Find("IntroText").transform));
		Box(Obj("IntroExit", V(0, -3), null, "IntroExit"), V(4, 1, 0.2f));
		Add<MeshRenderer>(Obj("clickExit", V(0, -3), GameObject.Find("IntroExit").transform));
		IntroScript intro = Add<IntroScript>(Obj("Intro"));
		intro.bass = Sound("bass", 3);
		intro.introMusic = Sound("introMusic", 30);
		intro.explosion = Sound("explosion", 2);
	}

	/// <summary>The level's opening: the player walks right into the cutscene that brings the cursor.</summary>
	public static void L01() {
		Camera cam = Cam("Main Camera", V(0, 3, -19), true, "MainCamera");
		Box(Obj("ground", V(0, -0.5f)), V(400, 1, 4));
		Add<SoundPlayer>(Obj("SoundPlayer"));
		GameObject area = Obj("moveArea", default, null, "MoveArea");
		Box(area, V(1000, 1000, 0.1f), true);
		CameraSwitchTrigger camSwitch = Add<CameraSwitchTrigger>(area);
		camSwitch.cameraPos = cam.transform;
		Add<MeshRenderer>(Obj("introFadePlane", V(0, 3, -18)));
		// The cutscene comes before the player, so that its Update runs before the Mouse's.
		GameObject cursor = Hidden<MeshRenderer>("Cursor_anim", Obj("cutScene01", V(12, 4)).transform);
		Clips(cursor, "cutScene_01", 20);
		Hidden<ParticleRenderer>("trail", cursor.transform);
		Add<Light>(Obj("glow", cursor.transform.position, cursor.transform)).enabled = false;
		GameObject trigger = Obj("cutScene01_trigger", V(10, 1));
		Box(trigger, V(2, 4, 4), true);
		CutScene cutScene = Add<CutScene>(trigger);
		cutScene.cursor = cursor.transform;
		cutScene.starFallSound = Sound("starFall", 3);
		GameObject player = Player(V(-10, 1), cam);
		camSwitch.player = player.transform;
		player.GetComponent<PlayerMovement>().spawnPointsPos = new[] { Obj("SpawnPoint1", V(-10, 1)).transform };
		Box(Obj("Checkpoint1", V(-10, 1)), V(2, 4, 4), true).gameObject.AddComponent<Checkpoint>();
		Box(Obj("killZone", V(0, -20)), V(400, 2, 10), true).gameObject.AddComponent<KillTrigger>();
		Add<EyesLookAt>(Obj("Monster", V(20, 2, 2)));
	}

	/// <summary>The player: its two animation planes first, then the hitbox that holds blocks; it steers the cursor too.</summary>
	public static GameObject Player(Vector3 position, Camera cam) {
		GameObject player = Obj("Player", position, null, "Player");
		Add<PlayerMovement>(player).walkSounds = new[] { Sound("step1", 0.2f), Sound("step2", 0.2f) };
		Plane("animPlane1", player.transform);
		Plane("animPlane2", player.transform);
		Box(Obj("Hitbox_player", position, player.transform), V(3, 2, 2), true).gameObject.AddComponent<PlayerHold>();
		Mouse mouse = Add<Mouse>(player);
		mouse.cameraT = cam.transform;
		mouse.cursorRotTarget = Obj("cursorTarget").transform;
		mouse.clickSound = Sound("click", 0.3f);
		mouse.owl = Sound("owl", 2);
		return player;
	}
}
