/*
 * Runs the scenery scripts on bare objects and checks their effects after counted frames. The
 * checks cover texture offsets, rotations, flipped mesh data, cloud drift, twig sway, godray alpha
 * and AnimationScript's frame switching.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Build;

public class SceneryTests : Scene {
	/// <summary>
	/// Four textures named frame0 to frame3, shared by every plane built here.
	/// </summary>
	static Texture[] textures = Enumerable.Range(0, 4).Select(i => new Texture { name = "frame" + i }).ToArray();

	static AnimationScript Plane(params AnimationScript.Animation[] sequences) {
		GameObject plane = Obj("animPlane1");
		Add<MeshRenderer>(plane);
		AnimationScript anim = Add<AnimationScript>(plane);
		anim.frames = textures;
		anim.animations = sequences;
		return anim;
	}

	[Fact]
	public void SceneryAnimatesItself() {
		AnimationScript plane = Plane(new AnimationScript.Animation("Idle", new[] { 0, 1 }, 0.1f), new AnimationScript.Animation("Walk", new[] { 2, 3 }, 0.1f));
		GameObject ray = Obj("godray");
		Add<MeshRenderer>(ray);
		Add<Godray>(ray);
		GameObject cloud = Obj("cloud", V(0, 5));
		Add<CloudMovement>(cloud);
		GameObject water = Obj("water");
		Add<MeshRenderer>(water);
		Add<WaterMovement>(water).rate = 0.3f;
		Add<waterLightRot>(Obj("waterLight")).rate = 2;
		GameObject twig = Obj("twig");
		Clips(twig, "sway", 1);
		Add<Twig>(twig);
		GameObject cave = Obj("cave");
		Mesh mesh = Add<MeshFilter>(cave).mesh;
		mesh.normals = new[] { V(0, 0, 1), V(0, 1, 0), V(1, 0, 0) };
		mesh.SetTriangles(new[] { 0, 1, 2 }, 0);
		Add<ReverseNormals>(cave);

		Frames(5);
		Assert.Equal(0.2f, water.renderer.material.GetTextureOffset("_MainTex").x, 3);
		Assert.Equal(8, GameObject.Find("waterLight").transform.eulerAngles.y, 2);
		// ReverseNormals negates each normal and swaps the first two indices of each triangle,
		// reversing its winding.
		Assert.Equal(V(0, 0, -1), mesh.normals[0]);
		Assert.Equal(new[] { 1, 0, 2 }, mesh.GetTriangles(0));
		Assert.Same(textures[0], plane.renderer.material.mainTexture);
		// At 0.1 s per texture, 8 frames (0.133 s) moves Idle to its second texture. Play switches
		// to Walk's first texture at once, and 7 frames later to its second.
		Frames(3);
		Assert.Same(textures[1], plane.renderer.material.mainTexture);
		plane.Play("Walk");
		Assert.Same(textures[2], plane.renderer.material.mainTexture);
		Frames(7);
		Assert.Same(textures[3], plane.renderer.material.mainTexture);

		// These 45 frames plus the 15 above make one second, when the cloud is at x 1, z -0.5.
		Run(1 - 15 / 60f);
		Assert.Equal(1, cloud.transform.position.x, 2);
		Assert.Equal(-0.5f, cloud.transform.position.z, 2);
		Assert.Equal(0, twig.animation["sway"].time);
		Run(29);
		float alpha = ray.renderer.material.GetColor("_TintColor").a;
		Assert.InRange(alpha, 0.15f, 0.35f);
		Assert.InRange(twig.animation["sway"].speed, 0, 0.5f);
		Assert.True(twig.animation["sway"].time > 0);
	}

	[Fact]
	public void AnimationScriptIgnoresThePlayingSequenceAndHoldsFrameZeroWithNone() {
		AnimationScript plane = Plane(new AnimationScript.Animation("Idle", new[] { 0, 1, 2 }, 0.1f));
		Frames(8);
		// Play on the running Idle does not restart it, so 14 frames in all (0.233 s) show the
		// third texture.
		plane.Play("Idle");
		Frames(6);
		Assert.Same(textures[2], plane.renderer.material.mainTexture);

		// With no sequences, Play of an unknown name keeps the first texture.
		AnimationScript empty = Plane();
		Frames(20);
		empty.Play("Idle");
		Assert.Same(textures[0], empty.renderer.material.mainTexture);
	}
}
