/*
 * Checks two character controllers by stepping frames under scripted input. The level's
 * PlayerMovement is tested for walking, running, jumping, animation frames and riding a platform.
 * A Player script on bare ground built in code is tested for speeds, tap and held jump heights,
 * respawning, and jumps pressed just before landing. Speeds and heights are read from transform
 * positions between frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Build;

public class MovementTests : Scene {
	/// <summary>
	/// Takes the x change over one 1/60 s frame times 60 as units per second, so moving 1/12 unit
	/// reads as 5.
	/// </summary>
	static float Speed(GameObject go) {
		float x = go.transform.position.x;
		Frames(1);
		return (go.transform.position.x - x) * 60;
	}

	[Fact]
	public void PlayerWalksRunsStopsAndJumps() {
		Levels.L01();
		GameObject player = Find("Player");
		Input.SetAxis("Horizontal", 1);
		Run(1);
		Assert.Equal(5, Speed(player), 1);
		Assert.Equal("Walk_noHold", Frame("animPlane1"));
		Assert.Equal("Walk_noHold", Frame("animPlane2"));
		Assert.Equal(90, player.transform.eulerAngles.y, 0);
		// Walking leaves a temporary sound object among the player's children.
		Assert.Contains(player.transform.Cast<Transform>(), t => t.name == "Temporary GameObject (Sound)");
		Input.SetButtons("Fire3");
		Run(0.5f);
		Assert.Equal(7.5f, Speed(player), 1);
		Assert.Equal("Run_noHold", Frame("animPlane1"));
		Input.SetButtons();
		Input.SetAxis("Horizontal", -1);
		Run(1);
		Assert.Equal(-5, Speed(player), 1);
		Assert.Equal(270, player.transform.eulerAngles.y, 0);
		Input.SetAxis("Horizontal", 0);
		Run(0.5f);
		Assert.Equal(0, Speed(player), 3);
		Assert.Equal("Idle_noHold", Frame("animPlane1"));

		// Press holds Jump for one frame, then releases it for one, so the jump frame already
		// shows when it returns.
		Press("Jump");
		Assert.Equal("Jump_noHold", Frame("animPlane1"));
		Run(0.3f);
		Assert.InRange(player.transform.position.y, 3.1f, 3.5f);
		Run(0.1f);
		Assert.Equal("Fall_noHold", Frame("animPlane1"));
		Run(0.5f);
		Assert.Equal(1, player.transform.position.y, 3);
		Assert.Equal("Idle_noHold", Frame("animPlane1"));
	}

	[Fact]
	public void PlatformCarriesThePlayerAndNoControlIgnoresInput() {
		Levels.L01();
		GameObject player = Find("Player");
		GameObject platform = Obj("platform", V(30, 5));
		Box(platform, V(4, 1, 4));
		player.transform.position = V(30, 6.5f);
		Frames(2);
		// Moving the platform 0.05 per frame for 60 frames shifts it 3 units, so a carried player
		// goes from x 30 to 33 at the same height.
		for (int i = 0; i < 60; i++) {
			platform.transform.position += V(0.05f, 0);
			Frames(1);
		}
		Assert.Equal(33, player.transform.position.x, 1);
		Assert.Equal(6.5f, player.transform.position.y, 2);

		player.GetComponent<PlayerMovement>().canControl = false;
		Input.SetAxis("Horizontal", 1);
		Input.SetButtons("Jump");
		Run(0.5f);
		Assert.Equal(33, player.transform.position.x, 1);
		Assert.Equal(6.5f, player.transform.position.y, 2);
	}

	static GameObject OtherPlayer() {
		Box(Obj("ground", V(0, -0.5f)), V(100, 1, 4));
		// Starts at z 3; after two frames the test expects it at (2, 1, 0), on neither spawn
		// point.
		GameObject player = Obj("Player", V(0, 0, 3), null, "Player");
		Add<CharacterController>(player);
		Player script = Add<Player>(player);
		script.cameraPos = Obj("camera", V(2, 1, -10)).transform;
		script.spawnPointsPos = new[] { Obj("spawn1", V(-5, 1)).transform, Obj("spawn2", V(20, 4)).transform };
		return player;
	}

	/// <summary>
	/// Holds Jump from the first frame and releases it after jumpFrames frames, tracking the
	/// highest y over 90 frames. Subtracting 1, the standing height, gives the jump height. With
	/// jumpFrames 1, the button is up from the second frame on.
	/// </summary>
	static float Peak(GameObject player, int jumpFrames) {
		Input.SetButtons("Jump");
		float peak = 0;
		for (int i = 0; i < 90; i++) {
			Frames(1);
			if (i + 1 == jumpFrames) Input.SetButtons();
			peak = Mathf.Max(peak, player.transform.position.y);
		}
		return peak - 1;
	}

	[Fact]
	public void OtherControllerWalksJumpsHigherWhenHeldAndSpawns() {
		GameObject player = OtherPlayer();
		Frames(2);
		Assert.Equal(V(2, 1, 0), player.transform.position);
		Input.SetAxis("Horizontal", 1);
		Run(0.5f);
		Assert.Equal(5, Speed(player), 1);
		Input.SetButtons("Fire3");
		Run(0.5f);
		Assert.Equal(10, Speed(player), 1);
		Assert.Equal(90, player.transform.eulerAngles.y, 0);
		Input.SetButtons();
		Input.SetAxis("Horizontal", 0);
		Run(0.5f);

		// A one-frame tap rises 1.4 to 1.7 units, and holding for 40 frames adds 1.3 to 1.6 more.
		float tap = Peak(player, 1);
		float held = Peak(player, 40);
		Assert.InRange(tap, 1.4f, 1.7f);
		Assert.InRange(held - tap, 1.3f, 1.6f);

		// Checkpoint 2 selects the second spawn point, (20, 4), and the camera moves 3 above it,
		// keeping z -10.
		MyGameManager.checkPoint = 2;
		player.GetComponent<Player>().Spawn();
		Assert.Equal(V(20, 4), player.transform.position);
		Assert.Equal(V(20, 7, -10), Find("camera").transform.position);
	}

	[Fact]
	public void PlayerJumpPressedJustBeforeLandingStillJumpsAndAirDriftStopsOnRelease() {
		GameObject player = OtherPlayer();
		Frames(2);
		player.transform.position = V(2, 4);
		Frames(1);
		Input.SetAxis("Horizontal", 1);
		Frames(5);
		// Air drift after 5 frames of input stays at 0.05 to 0.15 units a second and drops to 0 on
		// the frame the input is released.
		Assert.InRange(Speed(player), 0.05f, 0.15f);
		Input.SetAxis("Horizontal", 0);
		Assert.Equal(0, Speed(player), 3);
		// Jump is pressed while the player is still falling, just above 1.6, shortly before
		// landing at 1, and the jump must still happen.
		while (player.transform.position.y > 1.6f) {
			Frames(1);
		}
		Press("Jump");
		Run(0.3f);
		Assert.True(player.transform.position.y > 1.5f);

		Run(1);
		// Here Jump is pressed one frame after dropping from 4, far above the ground, so it is
		// lost and the player ends resting at 1.
		player.transform.position = V(2, 4);
		Frames(1);
		Press("Jump");
		Run(1);
		Assert.Equal(1, player.transform.position.y, 2);
	}
}
