/*
 * Fades the looping theme. After 30 s the volume drops by 0.2 per second until it reaches 0.15,
 * and after 240 s a stopped song restarts and the timer resets.
 */
using UnityEngine;

public class ThemeSong : MonoBehaviour {

    float t;
    AudioSource sound;
	// Use this for initialization
	void Start () {
        sound = transform.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {

        t += Time.deltaTime;
        if (t > 30 && sound.volume>0.15f)
        {

            // From volume 1 this takes about 4.25 s to reach 0.15, and a restart does not raise it
            // again.
            sound.volume -= Time.deltaTime * 0.2f;
        }
        if (t > 240 && !sound.isPlaying)
        {
            PlayThemeSong();
            
            

            t = 0;
        }
	}
    public void PlayThemeSong()
    {
        if (!sound.isPlaying)
        {
        sound.Play();
        }
    }
}
