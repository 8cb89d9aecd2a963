/*
 * Runs the ending once the fire and water globe triggers both report done. Update starts the
 * smoke, and OnTriggerStay then freezes the player's movement and draws them onto child 6. Once
 * the player is close, it parents them and calls PlayAnim one time. PlayAnim starts the launch,
 * and a chain of coroutines swaps to the end camera, spawns the credits and destroys the ship.
 * onceCheck, set at launch, also makes Update fade the cave ambience.
 */
using UnityEngine;
using System.Collections;

public class Ship : MonoBehaviour {

    GlobeTrigger fireTrigger;
    GlobeTrigger waterTrigger;
    ParticleEmitter smokePart;
    Transform player;
    PlayerMovement playerMoveScript;
    AnimationScript animScript1;
    AnimationScript animScript2;
    Camera endCam;
    public Transform caveSound;
    SoundPlayer soundPlayer;
    public AudioClip rocketSound;
    bool onceCheck = false;

	// Use this for initialization
	void Start () {
        // Children are looked up by sibling index, so reordering the ship's children changes what
        // these fields and PlayAnim touch.
        fireTrigger = transform.GetChild(0).GetComponent<GlobeTrigger>();
        waterTrigger = transform.GetChild(11).GetComponent<GlobeTrigger>();
        smokePart = transform.GetChild(10).GetComponent<ParticleEmitter>();
        player = GameObject.Find("Player").transform;
        playerMoveScript = player.GetComponent<PlayerMovement>();
        animScript1 = GameObject.Find("animPlane1").GetComponent<AnimationScript>();
        animScript2 = GameObject.Find("animPlane2").GetComponent<AnimationScript>();
        caveSound = GameObject.Find("AmbientSound").transform;
        soundPlayer = GameObject.Find("SoundPlayer").GetComponent<SoundPlayer>();
	}
	
	// Update is called once per frame
	void Update () {
        if(fireTrigger.redDone && waterTrigger.blueDone && !smokePart.emit)
        {
            smokePart.emit = true;
        }
        
        if (onceCheck)
        {
            // Volume drops by 2 per second and AudioSource clamps it to 0..1, so from full volume
            // the cave sound is silent after about half a second.
            caveSound.GetComponent<AudioSource>().volume = caveSound.GetComponent<AudioSource>().volume - (Time.deltaTime * 2);
        }
	}
    void OnTriggerStay(Collider other)
    {
        if(other.gameObject.tag == "Player" && fireTrigger.redDone && waterTrigger.blueDone)
        {
            playerMoveScript.enabled = false;
            animScript1.Play("Idle_noHold");
            animScript2.Play("Idle_noHold");
            if (player.parent != transform)
            {
            // Each frame this covers a deltaTime fraction of the remaining gap, e.g. about 1/60 at
            // 60 fps, so the approach slows near the seat; parenting at launch ends it.
            player.position = Vector3.Lerp(player.position, transform.GetChild(6).transform.position, Time.deltaTime);
            player.eulerAngles = new Vector3(0, -90, 0);
            }
            // The vertical gap is signed, so this holds when the player is above the seat or less
            // than 0.05 below it, and onceCheck limits the launch to one run.
            if (transform.GetChild(6).transform.position.y - player.position.y < 0.05f && !onceCheck)
            {
                player.parent = transform;
                // This sound loops, so SoundPlayer never schedules its destruction, and it is
                // parented so it rides with the ship.
                soundPlayer.PlaySound(rocketSound, transform, 0.75f,true, true, 1, 500);
                PlayAnim("cutSceneEnd");
                onceCheck = true;
                
            }
        }
    }
    void PlayAnim(string anim)
    {
        transform.animation.Play(anim);
        GameObject.Find("MainThemeSong(Clone)").GetComponent<ThemeSong>().PlayThemeSong();
        GameObject.Find("Camera_end").animation.Play("cutSceneEnd_camera");
        StartCoroutine(camSwitchIE());
        transform.GetChild(1).GetComponent<ParticleEmitter>().emit = true;
        transform.GetChild(2).GetComponent<ParticleEmitter>().emit = true;
        transform.GetChild(8).GetComponent<Light>().enabled = true;
        transform.GetChild(3).GetComponent<MeshRenderer>().enabled = false;
        transform.GetChild(4).GetComponent<MeshRenderer>().enabled = false;
        transform.GetChild(5).GetComponent<MeshRenderer>().enabled = false;

        transform.animation.Sample();
    }
    IEnumerator camSwitchIE()
    {
        yield return new WaitForSeconds(8.5f);

        Camera.main.GetComponent<AudioListener>().enabled = false;
        Camera.main.GetComponent<Camera>().enabled = false;
        // endCam is first set here, and spawnCredits reads its rotation, so that coroutine has to
        // start after this line.
        endCam = GameObject.Find("Camera_end").GetComponent<Camera>();
        endCam.enabled = true;
        endCam.GetComponent<AudioListener>().enabled = true;
        StartCoroutine(spawnCredits());
    }
    IEnumerator spawnCredits()
    {
        yield return new WaitForSeconds(8.5f);
        Instantiate(Resources.Load("_Prefabs/Twinkle"), new Vector3(856.9412f, 23.73601f, -97.27098f), transform.rotation);
        yield return new WaitForSeconds(0.5f);
        Instantiate(Resources.Load("_Prefabs/Credits"), new Vector3(856.4578f, 8.93088f, -96.39588f), endCam.transform.rotation);

        // Destroying the ship also destroys its children, which by now include the player and the
        // rocket sound object.
        Destroy(transform.gameObject);
    }
}
