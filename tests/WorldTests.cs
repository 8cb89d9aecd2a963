/*
 * Builds gameplay pieces on the first level or on bare objects and checks how they act together.
 * It covers carrying and dropping a block, pushing one through a StoneForcePush trigger, and a
 * turned wheel driving its motor, elevator animation, rope and small wheel. It also checks
 * SoundPlayer's temporary sound objects, FallenTree thuds, the theme fade, and the cave and
 * material triggers acting on the player's planes.
 */
using UnityEngine;
using Xunit;
using static Build;

public class WorldTests : Scene {
	[Fact]
	public void PlayerPicksUpAndDropsABlockAndTriggersPushBlocks() {
		Levels.L01();
		GameObject block = Block(V(-9, 1.5f));
		Frames(2);
		Press("Use");
		Transform hitbox = Find("Hitbox_player").transform;
		Assert.Same(hitbox, block.transform.parent);
		Assert.Equal(hitbox.position, block.transform.position);
		Assert.Null(block.GetComponent<SetZtoZero>());
		Assert.Null(block.GetComponent<ConfigurableJoint>());
		Assert.True(block.rigidbody.isKinematic);
		Assert.Equal("Idle_Hold", Frame("animPlane1"));
		// Tilting the block and moving the player off z 0 before the drop forces the drop to
		// restore zero rotation, z 0, the z-locked joint and SetZtoZero.
		block.transform.rotation = Quaternion.Euler(0, 30, 0);
		Find("Player").transform.position = V(-10, 1, 2);
		Press("Use");
		Assert.Null(block.transform.parent);
		Assert.Equal(V(0, 0, 0), block.transform.eulerAngles);
		Assert.Equal(0, block.transform.position.z);
		Assert.NotNull(block.GetComponent<SetZtoZero>());
		Assert.Equal(ConfigurableJointMotion.Locked, block.GetComponent<ConfigurableJoint>().zMotion);
		Assert.True(block.rigidbody.freezeRotation);
		Assert.False(block.rigidbody.isKinematic);
		// The restored SetZtoZero pulls a block pushed to z 3 back to 0 within one frame.
		block.transform.position = V(-9, 1.5f, 3);
		Frames(1);
		Assert.Equal(0, block.transform.position.z);

		PushTrigger();
		// The 4-wide trigger centred at x 20 ends at x 22. The block inside is pushed at 3 units a
		// second with dust on, and once past 22 its dust stops.
		GameObject stone = Block(V(20, 5));
		Run(0.3f);
		Assert.Equal(3, stone.rigidbody.velocity.x, 0);
		ParticleEmitter dust = stone.GetComponent<Movable>().partParticle;
		Assert.True(dust.emit);
		Run(1);
		Assert.True(stone.transform.position.x > 22);
		Assert.False(dust.emit);
	}

	[Fact]
	public void WheelPowersTheElevatorRopeAndSmallWheel() {
		GameObject wheel = Obj("wheel", V(0, 0));
		Add<HingeJoint>(wheel);
		Add<AudioSource>(wheel).volume = 0;
		WheelPower power = Add<WheelPower>(wheel);
		GameObject elevator = Obj("elevator", V(5, 2));
		Clips(elevator, "elevatorUp", 10);
		Add<Elevator>(elevator).wheel = wheel.transform;
		GameObject rope = Obj("rope");
		Add<LineRenderer>(rope);
		RopeMovement ropeScript = Add<RopeMovement>(rope);
		ropeScript.wheel = wheel.transform;
		ropeScript.invert = true;
		ropeScript.start = Obj("ropeStart", V(1, 2, 5)).transform;
		ropeScript.end = Obj("ropeEnd", V(5, 8, 5)).transform;
		smallWheel small = Add<smallWheel>(Obj("smallWheel", V(0, 0, 3)));
		small.wheel = wheel.transform;
		small.elevatorT = elevator.transform;
		small.elevator = true;
		small.offsetX = 1;
		small.offsetY = -1;
		// Lowering the angle from 200 to 50 is 15 steps of 10, giving 150 power, with the motor at
		// velocity 500 and force 10.
		for (int z = 200; z >= 50; z -= 10) {
			wheel.transform.eulerAngles = V(0, 0, z);
			Frames(1);
		}
		Assert.Equal(150, power.wheelPower, 2);
		Assert.Equal(500, wheel.hingeJoint.motor.targetVelocity);
		Assert.Equal(10, wheel.hingeJoint.motor.force);
		Assert.True(wheel.audio.volume > 0);
		// Raising the angle to 80 takes 30 back off, and the jump to 350 adds nothing, so power
		// reads 120. With no turning for 2 s, the volume falls to 0.
		for (int z = 50; z <= 80; z += 10) {
			wheel.transform.eulerAngles = V(0, 0, z);
			Frames(1);
		}
		wheel.transform.eulerAngles = V(0, 0, 350);
		Run(2);
		Assert.Equal(120, power.wheelPower, 2);
		Assert.Equal(0.62f, wheel.audio.pitch, 3);
		Assert.Equal(0, wheel.audio.volume);
		Assert.Equal(0.12f, elevator.animation["elevatorUp"].normalizedTime, 2);
		Assert.Equal(-0.6f, rope.renderer.material.GetTextureOffset("_MainTex").x, 3);
		Assert.Equal(V(5, 8, 1.8f), rope.GetComponent<LineRenderer>().GetPosition(1));
		Assert.Equal(wheel.transform.rotation, small.transform.rotation);
		// The small wheel copies the wheel's rotation and sits at the elevator's (5, 2) plus
		// offsets (1, -1), keeping its own z of 3: (6, 1, 3).
		Assert.Equal(V(6, 1, 3), small.transform.position);
	}

	[Fact]
	public void SoundsThudsAndTheThemeFade() {
		GameObject sounds = Obj("SoundPlayer");
		SoundPlayer player = Add<SoundPlayer>(sounds);
		GameObject source = Obj("source", V(3, 4));
		// This parented call, with volume 0.5 and distances 2 to 50, makes a child sound object.
		// The second call, with both flags flipped, loops and is not left under source.
		player.PlaySound(Sound("a"), source.transform, 0.5f, false, true, 2, 50);
		AudioSource played = source.transform.GetChild(0).audio;
		Assert.Equal("Temporary GameObject (Sound)", played.name);
		Assert.Equal(0.5f, played.volume);
		Assert.Equal(2, played.minDistance);
		Assert.Equal(50, played.maxDistance);
		Assert.True(played.isPlaying);
		player.PlaySound(Sound("b"), source.transform, 1, true, false, 1, 500);
		// The child sound is still there at 1.05 s and gone by 1.15 s.
		Run(1.05f);
		Assert.NotNull(source.transform.GetChild(0));
		Run(0.1f);
		Assert.Equal(0, source.transform.childCount);
		Assert.True(Find("Temporary GameObject (Sound)").audio.loop);
		// Renaming the looping object stops it matching the later searches for temporary sounds.
		Find("Temporary GameObject (Sound)").name = "loop";

		GameObject tree = Obj("tree", V(20, 0));
		Box(tree, V(2, 2, 2), true);
		Add<FallenTree>(tree).thud = Sound("thud", 0.2f);
		GameObject rock = Obj("rock", V(30, 0));
		Box(rock, V(1, 1, 1));
		Add<Rigidbody>(rock).isKinematic = true;
		GameObject theme = Obj("theme");
		AudioSource music = Add<AudioSource>(theme);
		music.clip = Sound("theme", 100);
		Add<ThemeSong>(theme);
		music.Play();
		// The rock enters the tree for one frame six times, 0.3 s apart, and a thud object appears
		// only on the third and fifth entries. After that, a Player-tagged rock makes none.
		for (int k = 0; k < 6; k++) {
			rock.transform.position = V(20, 0);
			Frames(1);
			Assert.Equal(k == 2 || k == 4, (bool)Find("Temporary GameObject (Sound)"));
			rock.transform.position = V(30, 0);
			Run(0.3f);
		}
		rock.tag = "Player";
		rock.transform.position = V(20, 0);
		Frames(1);
		Assert.Null(Find("Temporary GameObject (Sound)"));

		// The theme is still at full volume 28 s later and has faded to 0.15 after 10 s more.
		Run(28);
		Assert.Equal(1, music.volume);
		Run(10);
		Assert.Equal(0.15f, music.volume, 2);
	}

	[Fact]
	public void CaveAndMaterialTriggers() {
		CursorLevel();
		Add<AudioSource>(Obj("AmbientSound"));
		GameObject cave = Obj("cave", V(30, 1));
		Box(cave, V(2, 4, 4), true);
		Add<CaveTrigger>(cave).cave = Sound("cave");
		GameObject look = Obj("look", V(40, 1));
		Box(look, V(2, 4, 4), true);
		Material mat = new Material();
		Add<PlayerMatChangeTrigger>(look).playerMat = mat;
		Light light = Find("Cursor_light(Clone)").GetComponent<Light>();
		Assert.False(light.enabled);
		GameObject player = Find("Player");
		// Entering the cave trigger moves both player planes to layer 9 and lights the cursor. It
		// replaces AmbientSound with a playing Ambient_cave at the trigger's position and removes
		// the trigger itself.
		player.transform.position = V(30, 1);
		Frames(2);
		Assert.Equal(9, Find("animPlane1").layer);
		Assert.Equal(9, Find("animPlane2").layer);
		Assert.True(light.enabled);
		Assert.Null(Find("AmbientSound"));
		Assert.Equal(V(30, 1), Find("Ambient_cave(Clone)").transform.position);
		Assert.True(Find("Ambient_cave(Clone)").audio.isPlaying);
		Assert.Null(Find("cave"));
		// The look trigger gives both planes its material and then removes itself.
		player.transform.position = V(40, 1);
		Frames(2);
		Assert.Same(mat, Find("animPlane1").renderer.material);
		Assert.Same(mat, Find("animPlane2").renderer.material);
		Assert.Null(Find("look"));
	}
}
