/*
 * Small scenes are built on top of CursorLevel, then the pointer and the Fire1 button are driven
 * through single frames and spans of run time. The tests check the cursor's movement and box
 * dragging, the cursor light's fade and the draining of glow worms, and how a monster, breakable
 * rocks, an ancient rock and a stalactite react to clicks. Expectations are checked at fixed
 * moments, so the order of Point, SetButtons, Frames and Run calls is part of each test. Every
 * collects repeated spawned objects, such as rock debris, by position.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Build;

public class CursorTests : Scene {
	/// <summary>The positions of the objects of that name, each renamed once found.</summary>
	static List<Vector3> Every(string name) {
		var found = new List<Vector3>();
		for (GameObject go = Find(name); go; go = Find(name)) {
			found.Add(go.transform.position);
			// Renaming is what moves the loop on: without it the next Find would return the same
			// object and the loop would never end. The rock test later relies on the name "seen"
			// to confirm that the debris has been removed.
			go.name = "seen";
		}
		return found;
	}

	[Fact]
	public void CursorFollowsTheMouseClicksAndDragsABox() {
		GameObject cursor = CursorLevel();
		// The light spawned with the cursor is renamed first. The null check after the move then
		// shows that moving the cursor spawns no second light.
		Find("Cursor_light(Clone)").name = "first light";
		Point(V(5, 3));
		Run(1);
		Assert.Null(Find("Cursor_light(Clone)"));
		Assert.InRange(Vector3.Distance(cursor.transform.position, V(5, 3)), 0, 0.1f);
		// Holding Fire1 for one frame is expected to raise the sparks' random velocity to 5 on
		// each axis and play a "click" sound object. Releasing for one frame drops the velocity
		// back to 0.5.
		Input.SetButtons("Fire1");
		Frames(1);
		ParticleEmitter sparks = cursor.transform.GetChild(0).GetComponent<ParticleEmitter>();
		Assert.Equal(V(5, 5, 5), sparks.rndVelocity);
		Assert.Equal("click", Find("Temporary GameObject (Sound)").audio.clip.name);
		Input.SetButtons();
		Frames(1);
		Assert.Equal(V(0.5f, 0.5f, 0.5f), sparks.rndVelocity);

		// A Dragable box with a kinematic rigidbody and a joint sits under the point that is
		// clicked next.
		GameObject box = Obj("box", V(3, 3), null, "Dragable");
		Box(box, V(1, 1, 1));
		Add<Rigidbody>(box).isKinematic = true;
		Add<ConfigurableJoint>(box);
		Point(V(3, 3));
		Input.SetButtons("Fire1");
		Frames(1);
		// While held, the box is expected to lose its collider, rigidbody and joint. After a
		// second it should sit one unit below the cursor, within 0.01.
		Assert.Null(box.collider);
		Assert.Null(box.rigidbody);
		Assert.Null(box.GetComponent<ConfigurableJoint>());
		Point(V(6, 5));
		Run(1);
		Assert.InRange(Vector3.Distance(box.transform.position, cursor.transform.position + V(0, -1)), 0, 0.01f);
		Input.SetButtons();
		Frames(1);
		// Dropping the box is expected to rebuild its physics: SetZtoZero, a BoxCollider, a
		// rotation-frozen rigidbody and a joint locked on z.
		Assert.NotNull(box.GetComponent<SetZtoZero>());
		Assert.NotNull(box.GetComponent<BoxCollider>());
		Assert.True(box.rigidbody.freezeRotation);
		Assert.Equal(ConfigurableJointMotion.Locked, box.GetComponent<ConfigurableJoint>().zMotion);
		// The box is picked up again where it now rests, and released with the pointer moved far
		// from it. The collider and rigidbody still come back.
		Point(box.transform.position);
		Input.SetButtons("Fire1");
		Frames(1);
		Assert.Null(box.collider);
		Point(V(0, 600));
		Input.SetButtons();
		Frames(1);
		Assert.NotNull(box.collider);
		Assert.NotNull(box.rigidbody);
	}

	[Fact]
	public void CursorLightFadesAndDrainsGlowWorms() {
		GameObject cursor = CursorLevel();
		Light light = Find("Cursor_light(Clone)").GetComponent<Light>();
		ParticleEmitter sparks = light.transform.GetChild(0).GetComponent<ParticleEmitter>();
		// The cursor light begins disabled. Its intensity is forced to 2 and expected near 1.5 a
		// second later. Both values are rounded to one decimal before comparing, so 1.46 passes
		// and 1.44 fails.
		Assert.False(light.enabled);
		light.intensity = 2;
		Run(1);
		Assert.Equal(1.5f, light.intensity, 1);
		Assert.True(sparks.emit);
		// The light is expected at the cursor's x and y but fixed at z -10, compared exactly.
		Assert.Equal(V(cursor.transform.position.x, cursor.transform.position.y, -10), light.transform.position);
		// By 3.2 s of run time in total, the light's child sparks are expected to have stopped
		// emitting.
		Run(2.2f);
		Assert.False(sparks.emit);

		// The glow worm is a trigger box with a light of intensity 4 and a particle child named
		// glow.
		GameObject worm = Obj("worm", V(4, 3), null, "GlowWorm");
		Box(worm, V(1, 1, 1), true);
		Add<Light>(worm).intensity = 4;
		Particles("glow", worm.transform);
		Add<GlowWorm>(worm);
		// One second of pointing at the worm is expected to drain its light to 0 and stop its glow
		// particles, while raising the cursor light above 1.5.
		Point(V(4, 3));
		Run(1);
		Assert.Equal(0, worm.GetComponent<Light>().intensity);
		Assert.True(light.intensity > 1.5f);
		Assert.False(worm.transform.GetChild(0).GetComponent<ParticleEmitter>().emit);
		// After 17.5 s with the pointer elsewhere, the worm light is expected back at 4 when
		// rounded to a whole number, with its particles emitting again.
		Point(V(-4, 3));
		Run(17.5f);
		Assert.Equal(4, worm.GetComponent<Light>().intensity, 0);
		Assert.True(worm.transform.GetChild(0).GetComponent<ParticleEmitter>().emit);
	}

	[Fact]
	public void MonsterTurnsIntoABlock() {
		CursorLevel();
		// The Monster-tagged box holds a cube child with a renderer, a one-second monsterBox clip
		// and MonsterCube.
		GameObject monster = Obj("monsterBox", V(4, 2), null, "Monster");
		Box(monster, V(2, 2, 2));
		GameObject cube = Obj("cube", V(4, 2), monster.transform);
		Add<MeshRenderer>(cube);
		Clips(cube, "monsterBox", 1);
		Add<MonsterCube>(cube);
		// The click is expected to start the clip. After 1 s a Movable_prefab clone appears
		// without a collider and the cube loses its renderer. One frame later the clone's first
		// child stops emitting, and 0.4 s after that the clone has a BoxCollider and neither
		// original object can be found.
		Click(V(4, 2));
		Assert.True(cube.animation["monsterBox"].time > 0);
		Run(1);
		GameObject block = Find("Movable_prefab(Clone)");
		Assert.Null(block.collider);
		Assert.Null(cube.GetComponent<MeshRenderer>());
		Frames(1);
		Assert.False(block.transform.GetChild(0).GetComponent<ParticleEmitter>().emit);
		Run(0.4f);
		Assert.NotNull(block.GetComponent<BoxCollider>());
		Assert.Null(Find("Monster"));
		Assert.Null(Find("monsterBox"));
	}

	[Fact]
	public void RockCracksTwiceThenBreaks() {
		CursorLevel();
		GameObject ground = Obj("fadeGround", V(4, 0));
		Box(ground, V(4, 1, 1));
		Add<MeshRenderer>(ground);
		// The rock references the ground through fadeGround and holds two crack materials. A loose
		// kinematic FallingRock waits at z 7.
		GameObject rock = Obj("rock", V(4, 2), null, "RockBreakable");
		Box(rock, V(2, 2, 2));
		Add<MeshRenderer>(rock);
		RockBreakable script = Add<RockBreakable>(rock);
		script.fadeGround = ground.transform;
		script.crack1Mat = new Material();
		script.crack2Mat = new Material();
		script.breakSound = Sound("break");
		GameObject loose = Obj("loose", V(5, 1, 7), null, "FallingRock");
		Box(loose, V(1, 1, 1));
		Add<Rigidbody>(loose).isKinematic = true;
		Frames(1);
		// The first two clicks are expected to swap in crack1Mat and then crack2Mat. After the
		// fourth click the ground loses its collider, the rock's renderer is off and the loose
		// rock has been given velocity.
		Click(V(4, 2));
		Assert.Same(script.crack1Mat, rock.renderer.material);
		Click(V(4, 2));
		Assert.Same(script.crack2Mat, rock.renderer.material);
		Click(V(4, 2));
		Click(V(4, 2));
		Assert.Null(ground.collider);
		Assert.False(rock.renderer.enabled);
		Assert.True(loose.rigidbody.velocity.magnitude > 0);
		// Four debris clones are expected, at x -3.5, -1, 9 and 11.5 once sorted, all at z 7,
		// which is the loose rock's z rather than the rock's.
		List<Vector3> debris = Every("Rock_physics(Clone)");
		Assert.Equal(new[] { -3.5f, -1, 9, 11.5f }, debris.Select(p => p.x).OrderBy(x => x));
		Assert.All(debris, p => Assert.Equal(7, p.z));
		// After 0.6 s the rock is gone and the ground material's alpha is 0. One second later none
		// of the renamed debris can be found.
		Run(0.6f);
		Assert.Null(Find("rock"));
		Assert.Equal(0, ground.renderer.material.color.a);
		Run(1);
		Assert.Null(Find("seen"));
	}

	[Fact]
	public void AncientRockOpensTheWaterGlobe() {
		CursorLevel();
		GameObject parent = Obj("ancientRock", V(6, 2));
		GameObject stone = Obj("stone", V(6, 2), parent.transform, "AncientStone");
		Box(stone, V(2, 2, 2));
		// The five rays become children 0–4 of the stone, so the light added next is child 5 and
		// rockMesh is child 6. The GetChild indexes below depend on this order.
		for (int i = 1; i <= 5; i++) {
			Hidden<MeshRenderer>("ray" + i, stone.transform);
		}
		Add<Light>(Obj("light", V(6, 2), stone.transform)).enabled = false;
		Add<MeshRenderer>(Obj("rockMesh", V(6, 2, 1), stone.transform));
		AncientRock script = Add<AncientRock>(stone);
		script.breakSound = Sound("break");
		GameObject globe = Obj("water_globe_trigger", V(20, 2));
		Add<GlobeTrigger>(globe);
		// After one frame the globe trigger is expected not to be findable. It becomes findable
		// again only after the third click.
		Frames(1);
		Assert.Null(Find("water_globe_trigger"));
		// The first click is expected to show only ray3 and ray4 (indices 2 and 3) and enable the
		// light. The second click shows all five rays and sets the intensity to 6.
		Click(V(6, 2));
		bool[] shown = Enumerable.Range(0, 5).Select(i => stone.transform.GetChild(i).renderer.enabled).ToArray();
		Assert.Equal(new[] { false, false, true, true, false }, shown);
		Light light = stone.transform.GetChild(5).GetComponent<Light>();
		Assert.True(light.enabled);
		Click(V(6, 2));
		Assert.All(Enumerable.Range(0, 5), i => Assert.True(stone.transform.GetChild(i).renderer.enabled));
		Assert.Equal(6, light.intensity);
		// The third click is expected to spawn a Fuel_prefab clone at x 6 and z 0, with its height
		// unchecked. The clone is tagged Movable and has a collider, rigidbody, SetZtoZero and a
		// particle child. It also leaves debris at x 4.5, 5, 7 and 7.5 and removes the ancientRock
		// parent.
		Click(V(6, 2));
		GameObject fuel = Find("Fuel_prefab(Clone)");
		Assert.Equal(V(6, 0), V(fuel.transform.position.x, fuel.transform.position.z));
		Assert.Equal("Movable", fuel.tag);
		Assert.NotNull(fuel.GetComponent<BoxCollider>());
		Assert.NotNull(fuel.rigidbody);
		Assert.NotNull(fuel.GetComponent<SetZtoZero>());
		Assert.NotNull(fuel.transform.GetChild(0).GetComponent<ParticleEmitter>());
		Assert.Equal(new[] { 4.5f, 5, 7, 7.5f }, Every("Rock_physics(Clone)").Select(p => p.x).OrderBy(x => x));
		Assert.NotNull(Find("water_globe_trigger"));
		Assert.Null(Find("ancientRock"));
	}

	[Fact]
	public void StalactiteFallsIntoTheKillZoneAndRocksDouseTheirParticles() {
		CursorLevel();
		// The stalactite is a kinematic, gravity-free body with a 1×2×1 box. The falling rock,
		// also kinematic, carries a Stalactite script, a mesh child and a dust emitter, and a
		// 2×4×2 waterfall trigger stands at x -4 below it.
		GameObject stalactite = Obj("stalactite", V(4, 8), null, "Stalactite");
		BoxCollider slab = Box(stalactite, V(1, 2, 1));
		Rigidbody body = Add<Rigidbody>(stalactite);
		body.isKinematic = true;
		body.useGravity = false;
		Add<Stalactite>(stalactite);
		GameObject rock = Obj("fallingRock", V(-4, 8), null, "FallingRock");
		Box(rock, V(1, 1, 1));
		Add<Rigidbody>(rock).isKinematic = true;
		Add<Stalactite>(rock);
		Obj("mesh", V(-4, 8), rock.transform);
		ParticleEmitter dust = Particles("dust", rock.transform);
		Box(Obj("waterfall", V(-4, 0)), V(2, 4, 2), true).gameObject.AddComponent<WaterFallPillarTrigger>();
		Frames(1);
		// After both clicks the rock is expected to be retagged Physics and switched to Continuous
		// collision detection.
		Click(V(4, 8));
		Click(V(-4, 8));
		Assert.Equal("Physics", rock.tag);
		Assert.Equal(CollisionDetectionMode.Continuous, rock.rigidbody.collisionDetectionMode);
		// The checks are spread over run time. The dust is off by 1.2 s and on again by 1.7 s. By
		// 3.2 s the stalactite is kinematic without gravity again, its y is between -22 and -18,
		// and its box is 1×2×0.2, centred 0.38 toward negative z.
		Run(1.2f);
		Assert.False(dust.emit);
		Run(0.5f);
		Assert.True(dust.emit);
		Run(1.5f);
		Assert.True(body.isKinematic);
		Assert.False(body.useGravity);
		Assert.InRange(stalactite.transform.position.y, -22, -18);
		Assert.Equal(V(1, 2, 0.2f), slab.size);
		Assert.Equal(V(0, 0, -0.38f), slab.center);
	}
}
