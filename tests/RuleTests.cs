/*
 * Tests edge rules by driving components directly. Wheel angles are set frame by frame to feed
 * WheelPower, and a theme clip is replayed against a timer. Objects of various tags meet a
 * FallenTree, a ceiling, a ledge, a red GlobeTrigger socket and a StoneForcePush trigger, and each
 * outcome is checked after stepped frames.
 */
using UnityEngine;
using Xunit;
using static Build;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests : Scene {
	/// <summary>
	/// Sets the wheel's z angle from from to to, inclusive, in steps of step, one frame each; when
	/// from equals to it sets a single angle.
	/// </summary>
	static void Turn(GameObject wheel, int from, int to, int step) {
		for (int z = from; z != to + step; z += step) {
			wheel.transform.eulerAngles = V(0, 0, z);
			Frames(1);
		}
	}

	[Fact]
	public void WheelPowerStopsAt1000SkipsTheWrapAndEasesTheMotorWhenDrained() {
		GameObject wheel = Obj("wheel");
		Add<HingeJoint>(wheel);
		Add<AudioSource>(wheel);
		WheelPower power = Add<WheelPower>(wheel);
		// Each round lowers the angle from 340 to 10, 33 steps of 10, then jumps across the wrap
		// to 350. The four rounds would add 1320, but the test expects power to stop at 1000.
		for (int i = 0; i < 4; i++) {
			Turn(wheel, 340, 10, -10);
			Turn(wheel, 350, 350, 1);
		}
		Assert.Equal(1000, power.wheelPower);
		// Raising the angle from 20 to 340 is 32 steps of 10, taking 320 off: 1000 becomes 680.
		Turn(wheel, 20, 340, 10);
		Assert.Equal(680, power.wheelPower);
		for (int i = 0; i < 3; i++) {
			Turn(wheel, 10, 10, 1);
			Turn(wheel, 20, 340, 10);
		}
		Assert.Equal(0, power.wheelPower);
		Assert.Equal(0, wheel.audio.volume);
		// Turning from 340 down to 335 adds 5 to the drained power.
		Turn(wheel, 335, 335, 1);
		Assert.Equal(5, power.wheelPower);
		float velocity = wheel.hingeJoint.motor.targetVelocity;
		Run(1);
		Assert.InRange(wheel.hingeJoint.motor.targetVelocity, 0, velocity / 2);
	}

	[Fact]
	public void ThemeSongStartsAgainOnlyOnceStoppedAfter240Seconds() {
		GameObject theme = Obj("theme");
		AudioSource music = Add<AudioSource>(theme);
		music.clip = Sound("theme", 100);
		ThemeSong song = Add<ThemeSong>(theme);
		Frames(1);
		// The second call comes at 50 s while the clip still plays. The music has stopped by 110 s
		// and plays again by 240 s.
		song.PlayThemeSong();
		Run(50);
		song.PlayThemeSong();
		Run(60);
		Assert.False(music.isPlaying);
		Run(130);
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void FallenTreeIgnoresThePlayerTheCursorAndHelperObjects() {
		Levels.L01();
		GameObject tree = Obj("tree", V(-6, 1));
		Box(tree, V(2, 2, 2), true);
		Add<FallenTree>(tree).thud = Sound("thud", 5);
		Run(1);
		Input.SetAxis("Horizontal", 1);
		Run(1);
		Input.SetAxis("Horizontal", 0);
		Assert.True(Find("Player").transform.position.x > -8);
		// Each kinematic box overlaps the tree for one frame, carrying a tag or the StoneForcePush
		// name that the tree must ignore.
		foreach (string tag in new[] { "Cursor", "Physics", "MoveArea", "Untagged" }) {
			GameObject thing = Obj(tag == "Untagged" ? "StoneForcePush" : "thing", V(-6, 1), null, tag);
			Box(thing, V(1, 1, 1));
			Add<Rigidbody>(thing).isKinematic = true;
			Frames(1);
			Object.Destroy(thing);
		}
		// Renaming each sound object found lets the next Find reach another, so the loop checks
		// every temporary sound and none may carry the thud clip.
		for (GameObject sound = Find("Temporary GameObject (Sound)"); sound; sound = Find("Temporary GameObject (Sound)")) {
			Assert.NotEqual("thud", sound.audio.clip.name);
			sound.name = "step";
		}
	}

	[Fact]
	public void PlayerHittingACeilingFallsAtOnce() {
		Levels.L01();
		// The ceiling's underside is at y 3, so the jump must stop below 1.9 and drop back to 1
		// within half a second.
		Box(Obj("ceiling", V(-10, 3.5f)), V(4, 1, 4));
		Frames(2);
		Press("Jump");
		Run(0.2f);
		Transform player = Find("Player").transform;
		Assert.InRange(player.position.y, 1, 1.9f);
		Run(0.3f);
		Assert.Equal(1, player.position.y, 3);
	}

	[Fact]
	public void CameraFollowsThePlayerNearTheTopOfTheScreen() {
		Levels.L01();
		Box(Obj("ledge", V(-10, 10.5f)), V(4, 1, 4));
		Find("Player").transform.position = V(-10, 12);
		Run(1);
		Assert.True(Camera.main.transform.position.y > 5);
	}

	[Fact]
	public void RedSocketTakesOnlyAMovablePartThatKeepsToZero() {
		Levels.L01();
		GameObject socket = Obj("socket", V(20, 4));
		Box(socket, V(1, 1, 1), true);
		GlobeTrigger globe = Add<GlobeTrigger>(socket);
		globe.red = true;
		globe.redShipPart = Obj("redPart").transform;
		// Unlike Block, this part has no SetZtoZero, so the socket must leave it unfinished and
		// still tagged Movable.
		GameObject part = Obj("fuel", V(20, 4), null, "Movable");
		Box(part, V(0.5f, 0.5f, 0.5f));
		Add<Rigidbody>(part).isKinematic = true;
		Run(0.5f);
		Assert.False(globe.redDone);
		Assert.Equal("Movable", part.tag);
	}
	[Fact]
	public void WithTwoBlocksTheHitboxKeepsTheFirstInReachAndThePushSwitchesOnlyTheLeavingOnesParticles() {
		Levels.L01();
		Transform hitbox = Find("Hitbox_player").transform;
		GameObject first = Block(V(-9, 1.5f)), second = Block(V(-6, 1.5f));
		Frames(2);
		// Moving the second block onto the first and back passes it through the hitbox, yet Use
		// must still take the first.
		second.transform.position = V(-9, 1.5f);
		Frames(1);
		second.transform.position = V(-6, 1.5f);
		Frames(1);
		Press("Use");
		Assert.Same(hitbox, first.transform.parent);

		PushTrigger();
		GameObject leaving = Block(V(20, 5));
		Frames(2);
		// Added two frames later at x 19, this block must stay short of 21.75, while the leaving
		// one passes 22.25. Only the leaving block's dust stops.
		GameObject staying = Block(V(19, 5));
		Run(0.75f);
		Assert.True(leaving.transform.position.x > 22.25f && staying.transform.position.x < 21.75f);
		Assert.False(leaving.GetComponent<Movable>().partParticle.emit);
		Assert.True(staying.GetComponent<Movable>().partParticle.emit);
	}
}
