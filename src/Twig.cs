/*
 * Plays the twig's clip at random intervals. It waits timeLimit seconds, then calls PlayAnim each
 * frame for timeLimit2 seconds at half of playSpeed. After that, Reset picks longer waits and new
 * speeds.
 */
using UnityEngine;

public class Twig : MonoBehaviour {

    public string twigAnim;
    public int timeLimit;
    int timeLimit2;
    float playSpeed;
    float waitTime;

	// Use this for initialization
	void Start () {
        twigAnim = animation.clip.name;
        timeLimit = Random.Range(10, 30);
        // The int overload excludes its upper bound, so this is always 1.
        timeLimit2 = Random.Range(1, 2);

        playSpeed = Random.value;
	}
	
	// Update is called once per frame
	void Update () {
        waitTime += Time.deltaTime;

        if (waitTime > timeLimit)
        {
            PlayAnim( playSpeed / 2);
            if (waitTime > timeLimit + timeLimit2)
            {
                Reset();

            }
        }
        
	}
    void PlayAnim(float value)
    {
        animation.Play();
        animation[twigAnim].speed = value;
        animation.Sample();
    }
    void Reset()
    {
        timeLimit = Random.Range(20, 50);
        timeLimit2 = Random.Range(10, 12);

        // The int overload returns 1 or 2, so after the first cycle the clip runs at speed 0.5 or
        // 1. Before that, Random.value gives a speed of 0 to 0.5.
        playSpeed = Random.Range(1, 3);
        waitTime = 0;
    }
}
