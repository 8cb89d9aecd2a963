using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Build;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job test builds its scene in code (with the example's builders) on a freshly reset stand-in, and steps it at 60 frames a second.</summary>
public abstract class Scene {
	protected Scene() {
		Engine.Reset();
		MyGameManager.Reset();
		Levels.Register();
	}

	protected static void Frames(int count) {
		for (int i = 0; i < count; i++) {
			Engine.Step(1 / 60f);
		}
	}

	protected static void Run(float seconds) { Frames((int)Math.Round(seconds * 60)); }

	protected static GameObject Find(string name) { return GameObject.Find(name); }

	protected static string Frame(string plane) { return Find(plane).renderer.material.mainTexture.name; }

	/// <summary>Puts the mouse over a point through the main camera's projection.</summary>
	protected static void Point(Vector3 at) { Input.mousePosition = Camera.main.WorldToScreenPoint(at); }

	/// <summary>The opening level with the debug cursor, which the player's Mouse steers.</summary>
	protected static GameObject CursorLevel() {
		Levels.L01();
		Find("moveArea").GetComponent<CameraSwitchTrigger>().Debug = true;
		Frames(2);
		return Find("Cursor_prefab(Clone)");
	}

	/// <summary>A carryable block that floats where it is put.</summary>
	protected static GameObject Block(Vector3 position) {
		GameObject block = Obj("block", position, null, "Movable");
		Box(block, V(0.5f, 0.5f, 0.5f));
		Add<Rigidbody>(block).useGravity = false;
		Add<SetZtoZero>(block);
		Add<ConfigurableJoint>(block);
		Add<Movable>(block);
		return block;
	}

	/// <summary>A StoneForcePush trigger at (20, 5), 4 units wide, that pushes blocks toward +x.</summary>
	protected static void PushTrigger() {
		GameObject push = Obj("StoneForcePush", V(20, 5));
		push.transform.rotation = Quaternion.Euler(0, 90, 0);
		Box(push, V(4, 4, 4), true);
		Add<StoneForceTrigger>(push);
	}

	protected static void Click(Vector3 at) {
		Point(at);
		Press("Fire1");
	}

	protected static void Press(params string[] buttons) {
		Input.SetButtons(buttons);
		Frames(1);
		Input.SetButtons();
		Frames(1);
	}
}
