/*
 * Flipbook texture animation. Each named Animation lists indexes into the shared frames array and
 * a seconds-per-frame speed. Play switches to a named animation from its first frame, and
 * LateUpdate advances through its frames on a timer.
 */
using UnityEngine;

public class AnimationScript : MonoBehaviour {
	[System.Serializable]
	public class Animation {
		public string name;
		public int[] frames;
		public float speed;
		
		public Animation(string _name, int[] _frames, float _speed){
			name = _name;
			frames = _frames;
			speed = _speed;
		}
	}
	
	public Texture[] frames;


	public Animation[] animations;

	private float timer;
	private int currentAnimation;
	private int currentFrame;
	
	// Use this for initialization
	void Start () {
		SetUpFrame(currentFrame);
	}
	
	void SetUpFrame(int frame){
		renderer.material.mainTexture = frames[frame];
	}
	
	public void Play(string n){
		// Calling Play with the current name does not restart the animation, and an unknown name
		// leaves the current one running.
		if(animations.Length == 0 || animations[currentAnimation].name == n){
			return;
		}
		for(int i = 0; i < animations.Length; ++i){
			if(animations[i].name == n){
				timer = 0;
				currentAnimation = i;
				currentFrame = 0;
				SetUpFrame(animations[currentAnimation].frames[currentFrame]);
				return;
			}
		}
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if(animations.Length == 0){
			SetUpFrame(0);
			return;
		}
		timer += Time.deltaTime;
		if(timer > animations[currentAnimation].speed){
			// The modulo wraps the index: with 4 frames, index 3 advances to 0.
			currentFrame = (currentFrame + 1) % animations[currentAnimation].frames.Length;
			SetUpFrame(animations[currentAnimation].frames[currentFrame]);
			timer = 0;
		}
	}
}
