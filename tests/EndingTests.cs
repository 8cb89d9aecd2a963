/*
 * A ship is built whose two GlobeTrigger sockets each take one coloured part. The test fills the
 * red socket with a Movable fuel object and the blue one by holding the cursor over it. It then
 * checks that the player boards, the ship animation and camera switch run, the credits appear and
 * the game returns to Menu. Many checks reach ship parts by child index, so Ship must add children
 * in a fixed order.
 */
using UnityEngine;
using Xunit;
using static Build;

public class EndingTests : Scene {
	/// <summary>
	/// The socket is a one-unit trigger under the ship, and its GlobeTrigger uses the same part for
	/// both colours. Tinting the part grey gives a starting colour that the test later expects to
	/// turn white.
	/// </summary>
	static GlobeTrigger Socket(Transform ship, Vector3 position, Transform part) {
		GameObject socket = Obj("socket", position, ship);
		Box(socket, V(1, 1, 1), true);
		GlobeTrigger globe = Add<GlobeTrigger>(socket);
		globe.redShipPart = globe.blueShipPart = part;
		part.renderer.material.SetColor("_TintColor", Color.grey);
		return globe;
	}

	/// <summary>
	/// The child order is fixed: 0 red socket, 1–2 flames, 3–5 meshes, 6 seat, 7 hull, 8 light, 9
	/// hull2, 10 smoke, 11 blue socket. GetChild(8), (10) and (11) below depend on it.
	/// </summary>
	static GameObject Ship() {
		GameObject ship = Obj("ship", V(30, 1));
		Box(ship, V(4, 4, 2), true);
		Clips(ship, "cutSceneEnd", 20);
		Transform t = ship.transform;
		Socket(t, V(24, 4), Add<MeshRenderer>(Obj("redPart")).transform).red = true;
		Particles("flame1", t);
		Particles("flame2", t);
		for (int i = 3; i <= 5; i++) {
			Add<MeshRenderer>(Obj("mesh" + i, V(30, 1), t));
		}
		Obj("seat", V(30, 2), t);
		Obj("hull", V(30, 1), t);
		Add<Light>(Obj("light", V(30, 1), t)).enabled = false;
		Obj("hull2", V(30, 1), t);
		Particles("smoke", t).emit = false;
		Socket(t, V(36, 4), Add<MeshRenderer>(Obj("bluePart")).transform).blue = true;
		Add<Ship>(ship);
		return ship;
	}

	[Fact]
	public void SocketsFilledTheShipFliesAndTheCreditsLoadTheMenu() {
		GameObject cursor = CursorLevel();
		Object.Instantiate(Resources.Load("_Prefabs/MainThemeSong"), V(0, 0), Quaternion.identity);
		Add<AudioSource>(Obj("AmbientSound"));
		Clips(Cam("Camera_end", V(30, 5, -30), false).gameObject, "cutSceneEnd_camera", 20);
		GameObject ship = Ship();
		GlobeTrigger red = ship.transform.GetChild(0).GetComponent<GlobeTrigger>();
		GlobeTrigger blue = ship.transform.GetChild(11).GetComponent<GlobeTrigger>();
		// The fuel starts at the red socket's position with gravity off.
		GameObject part = Obj("fuel", V(24, 4), null, "Movable");
		Box(part, V(0.5f, 0.5f, 0.5f));
		Add<Rigidbody>(part).useGravity = false;
		Add<SetZtoZero>(part);
		Particles("sparks", part.transform);
		// After two frames the red socket is expected to be done. The fuel is then untagged,
		// kinematic, pulled to z -0.5 and the red part's tint is white.
		Frames(2);
		Assert.True(red.redDone);
		Assert.Equal("Untagged", part.tag);
		Assert.True(part.rigidbody.isKinematic);
		Assert.Equal(V(24, 4, -0.5f), part.transform.position);
		Assert.Equal(Color.white, Find("redPart").renderer.material.GetColor("_TintColor"));

		// The socket is hovered for 1.2 s, left for 0.5 s and hovered again for 1.2 s, which is
		// not yet enough. Only 0.6 s more completes it, so leaving the socket resets the wait, and
		// an unbroken hover of between 1.2 and 1.8 s is needed.
		Point(V(36, 4));
		Run(1.2f);
		Point(V(33, 4));
		Run(0.5f);
		Point(V(36, 4));
		Run(1.2f);
		Assert.False(blue.blueDone);
		Run(0.6f);
		Assert.True(blue.blueDone);
		// Finishing the blue socket is expected to disable the player's Mouse script and parent
		// the cursor to the socket.
		Assert.False(Find("Player").GetComponent<Mouse>().enabled);
		Assert.Same(blue.transform, cursor.transform.parent);
		Frames(1);
		Assert.True(ship.transform.GetChild(10).GetComponent<ParticleEmitter>().emit);

		// The player is placed on the ship. Within 4 s it is expected to be parented to the ship
		// with movement off, the ship clip and theme song playing, the ambient volume at 0 and the
		// ship light on.
		GameObject player = Find("Player");
		player.transform.position = V(30, 1);
		Run(4);
		Assert.Same(ship.transform, player.transform.parent);
		Assert.False(player.GetComponent<PlayerMovement>().enabled);
		Assert.True(ship.animation["cutSceneEnd"].time > 0);
		Assert.True(Find("MainThemeSong(Clone)").audio.isPlaying);
		Assert.Equal(0, Find("AmbientSound").audio.volume);
		Assert.True(ship.transform.GetChild(8).GetComponent<Light>().enabled);
		// Cumulative from boarding: the end camera takes over by 12.5 s, the credits replace the
		// ship and player by 21.1, the twinkle stops by 21.6 and Menu is loaded by 39.6.
		Run(8.5f);
		Assert.True(Find("Camera_end").camera.enabled);
		Assert.False(Find("Main Camera").camera.enabled);
		Run(8.6f);
		Assert.NotNull(Find("Twinkle(Clone)"));
		Assert.NotNull(Find("Credits(Clone)"));
		Assert.Null(Find("ship"));
		Assert.Null(Find("Player"));
		Run(0.5f);
		Assert.False(Find("Twinkle(Clone)").GetComponent<ParticleEmitter>().emit);
		Run(18);
		Assert.Equal("Menu", Engine.level);
	}
}
