/*
 * Drives the first level through its checkpoints, the kill zone and the camera by stepping frames.
 * Each step checks the shared MyGameManager.checkPoint, player control, the planes' rendering or
 * the camera position.
 */
using UnityEngine;
using Xunit;
using static Build;

public class LevelTests : Scene {
	/// <summary>
	/// Builds a 2 by 4 by 4 trigger box with a Checkpoint on it.
	/// </summary>
	static void Trigger(string name, Vector3 position) {
		Box(Obj(name, position), V(2, 4, 4), true).gameObject.AddComponent<Checkpoint>();
	}

	[Fact]
	public void CheckpointsKeepTheFurthestAndTheKillTriggerRespawns() {
		Levels.L01();
		// The names run against position. Checkpoint2 is nearer, at x 20, so the number rises to 2
		// there and must not fall back when Checkpoint1 at x 30 is reached.
		Trigger("Checkpoint2", V(20, 1));
		Trigger("Checkpoint1", V(30, 1));
		GameObject player = Find("Player");
		PlayerMovement move = player.GetComponent<PlayerMovement>();
		// Checkpoint 2 selects the second entry, so the respawn lands at (20, 1).
		move.spawnPointsPos = new[] { Find("SpawnPoint1").transform, Obj("SpawnPoint2", V(20, 1)).transform };
		Frames(2);
		Assert.Equal(1, MyGameManager.checkPoint);
		player.transform.position = V(20, 1);
		Frames(2);
		Assert.Equal(2, MyGameManager.checkPoint);
		player.transform.position = V(30, 1);
		Frames(2);
		Assert.Equal(2, MyGameManager.checkPoint);

		// Dropping to y -20 kills the player: the planes hide, death particles spawn, and control
		// stays off until the respawn 1.5 s later.
		player.transform.position = V(0, -20);
		Frames(2);
		Assert.False(Find("animPlane1").renderer.enabled);
		Assert.False(Find("animPlane2").renderer.enabled);
		Assert.NotNull(Find("Death_particle(Clone)"));
		Assert.False(move.canControl);
		Run(1.5f);
		Assert.Equal(V(20, 1), player.transform.position);
		Assert.Equal(3, Camera.main.transform.position.y, 1);
		Assert.True(Find("animPlane1").renderer.enabled);
		Assert.True(move.canControl);
	}

	[Fact]
	public void CheckpointOfAnotherNameCountsAsOne() {
		Levels.L01();
		Find("Checkpoint1").name = "Checkpoint_start";
		Frames(2);
		Assert.Equal(1, MyGameManager.checkPoint);
	}

	[Fact]
	public void CameraFadesInMovesAScreenAndSpawnsTheDebugCursor() {
		Levels.L01();
		CameraSwitchTrigger camSwitch = Find("moveArea").GetComponent<CameraSwitchTrigger>();
		camSwitch.Debug = true;
		Frames(1);
		GameObject player = Find("Player");
		Assert.Equal(V(0, 3), player.transform.position);
		Assert.Equal(V(0, 3), Find("Cursor_prefab(Clone)").transform.position);
		// The fade plane still exists at 3.6 s and is gone by 3.8 s.
		Run(3.6f);
		Assert.NotNull(Find("introFadePlane"));
		Run(0.2f);
		Assert.Null(Find("introFadePlane"));

		player.transform.position = V(16, 1);
		Run(4);
		Assert.Equal(29.4f, Camera.main.transform.position.x, 1);
		player.transform.position = V(10, 1);
		Run(4);
		Assert.Equal(0, Camera.main.transform.position.x, 1);
	}
}
