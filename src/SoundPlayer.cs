using UnityEngine;

public class SoundPlayer : MonoBehaviour {

    /// <summary>
    /// Plays a clip on a new throwaway GameObject; with child set it follows tf, otherwise it stays
    /// at tf's position at the time of the call.
    /// </summary>
    public void PlaySound(AudioClip sound, Transform tf, float clipVolume,bool loop, bool child, float minDistance, float maxDistance)
    {
        //Create a temporary game object to house our audio source
        GameObject soundGameObject = new GameObject("Temporary GameObject (Sound)");
        //Create an audiosource component on the newly created game object
        AudioSource audioSource = soundGameObject.AddComponent<AudioSource>();
        //Set the clip on the audiosource to the AudioClip we passed in
        audioSource.clip = sound;
        //Set the volume of the audio source to the clip 
        audioSource.audio.volume = clipVolume;
        audioSource.audio.pitch = 1;
        audioSource.loop = loop;
        audioSource.minDistance = minDistance;
        audioSource.maxDistance = maxDistance;

        if (child == true)
        {
            soundGameObject.transform.parent = tf;

        }
        //Set the position of the new game object to our transform position
        soundGameObject.transform.position = tf.position;
        //Call Play on our new audio source
        audioSource.Play();
        //Destroy the newly created game object when the sound is finished playing
        if (loop == false)
        {
            Destroy(soundGameObject, sound.length + 0.1f);
        }
    }
}
