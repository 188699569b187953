using UnityEngine;

/// <summary>
/// Plays the named clip on loop at start; does nothing if there is no Animation or no clip by that
/// name.
/// </summary>
public class LoopAnimator : MonoBehaviour {
	public string LoopAnimName;
	
	// Use this for initialization
	void Start () {
		Animation ani = GetComponent<Animation>();
		
		if(ani != null) {
			AnimationClip aniclip = ani.GetClip(LoopAnimName);

			if(aniclip != null) {
				// The wrap mode is set on the clip, so it applies to anything else playing that
				// clip.
				aniclip.wrapMode = WrapMode.Loop;
				ani.Play(LoopAnimName);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
