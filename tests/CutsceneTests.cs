/*
 * The tests drive the Menu level's intro and exit, and the first level's opening cutscene. Each
 * one points, presses or holds input, then runs game time and checks cameras, animations, sounds,
 * faded materials and the current level name at set moments.
 */
using UnityEngine;
using Xunit;
using static Build;

public class CutsceneTests : Scene {
	[Fact]
	public void TitleScreenPlaysTheIntroAndLoadsTheLevel() {
		// The checkpoint is set to 3 before Menu loads, so the check after one frame shows that
		// the menu resets it to 0.
		MyGameManager.checkPoint = 3;
		Engine.LoadLevel("Menu");
		Frames(1);
		Assert.Equal(0, MyGameManager.checkPoint);
		Point(V(0, 0));
		Press("Fire1");
		// The Run spans add up from the click: the intro objects are gone at 0.7, the camera
		// switch happens by 6.2, and the smoke and starFall start by 15.6. The level is still Menu
		// at 22.7 and is L01 at 23.6.
		Run(0.7f);
		Assert.Null(Find("clickHere"));
		Assert.Null(Find("IntroExit"));
		GameObject ship = Find("GrL_Ship");
		Assert.True(ship.animation["intro_cutScene01"].time > 0);
		Assert.True(ship.audio.isPlaying);
		Assert.True(Find("Main Camera").camera.enabled);
		Run(5.5f);
		Assert.False(Find("Main Camera").camera.enabled);
		Assert.True(Find("Camera2").camera.enabled);
		Assert.True(Find("Camera2").GetComponent<AudioListener>().enabled);
		Run(9.4f);
		Assert.False(ship.transform.GetChild(1).GetComponent<ParticleEmitter>().emit);
		Assert.Equal("Ship_broken_smoke(Clone)", ship.transform.GetChild(2).name);
		Assert.True(Find("starFall").animation["intro_cutScene_starFall"].time > 0);
		Run(7.1f);
		Assert.Equal(1, Find("fadePlane").renderer.material.color.a);
		Assert.Equal("Menu", Engine.level);
		Run(0.9f);
		Assert.Equal("L01", Engine.level);
		Assert.NotNull(Find("Player"));
	}

	[Fact]
	public void IntroExitQuits() {
		Engine.LoadLevel("Menu");
		// No time is run: quit is expected to be set by the press itself.
		Point(V(0, -3));
		Press("Fire1");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void OpeningCutsceneBringsTheCursor() {
		Levels.L01();
		PlayerMovement player = Find("Player").GetComponent<PlayerMovement>();
		GameObject cursor = Find("Cursor_anim");
		Point(cursor.transform.position);
		Input.SetAxis("Horizontal", 1);
		// Horizontal is held until the player loses control, then reset to 0 before the checks.
		while (player.canControl) {
			Frames(1);
		}
		Input.SetAxis("Horizontal", 0);
		Assert.True(Find("MainThemeSong(Clone)").audio.isPlaying);
		Assert.True(cursor.renderer.enabled);
		Assert.True(cursor.transform.GetChild(0).renderer.enabled);
		Assert.True(cursor.transform.GetChild(1).GetComponent<Light>().enabled);
		// Cumulative run times: the logo is found at 16.5, the cursor has reached the
		// Cursor_prefab clone by 19.9, the logo alpha is 0 by 29.2 plus one frame, and the logo is
		// gone by 35.1.
		Run(1.6f);
		Assert.True(cursor.animation["cutScene_01"].time > 1.5f);
		Assert.Equal("Temporary GameObject (Sound)", cursor.transform.GetChild(2).name);
		Run(14.9f);
		Renderer logo = Find("Logo(Clone)").transform.GetChild(0).renderer;
		Assert.Null(Find("Cursor_prefab(Clone)"));
		Run(3.4f);
		Assert.InRange(Vector3.Distance(cursor.transform.position, Find("Cursor_prefab(Clone)").transform.position), 0, 0.1f);
		Assert.True(player.canControl);
		Assert.Null(Find("cutScene01"));
		Assert.Null(Find("cutScene01_trigger"));
		Frames(1);
		// One frame after control returns, the monster's yaw is expected within 139.9 to 230.1
		// degrees.
		Assert.InRange(Find("Monster").transform.eulerAngles.y, 139.9f, 230.1f);
		Run(9.3f);
		Assert.Equal(0, logo.material.color.a);
		Run(5.9f);
		Assert.Null(Find("Logo(Clone)"));
	}
}
