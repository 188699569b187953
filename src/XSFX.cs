/*
 * Treats the child particle systems and an optional XAudio as one effect: Play starts all
 * particles at m_playbackSpeed along with sound 0, and Stop halts both. When m_autoDelete is set,
 * Update destroys the object once a started effect has no particle system still playing, after
 * calling the collected death delegates.
 */
using UnityEngine;

public class XSFX : MonoBehaviour {
	public delegate void OnDeadDelegate();
	public bool m_autoDelete;
	public float m_playbackSpeed = 1f;
	
	ParticleSystem[] _m_pss;
	XAudio _m_audio;
	
	bool _m_play;
	
	OnDeadDelegate _m_onDeadDelegate;
	
	/// <summary>
	/// With no particle systems this is false, so an auto-deleting effect is destroyed on the first
	/// Update after Play.
	/// </summary>
	public bool isPlaying {
		get {
			foreach( ParticleSystem ps in _m_pss ) {
				if(ps.isPlaying) {
					return true;
				}
			}
			return false;
		}
	}
	
	public void Play(OnDeadDelegate del = null) {
		if(del != null) {
			// Delegates build up across Play calls and are cleared only when the effect dies.
			_m_onDeadDelegate += del;
		}
		
		foreach( ParticleSystem ps in _m_pss ) {
			ps.playbackSpeed = m_playbackSpeed;
			ps.Play();
		}
		
		if(_m_audio != null) {
			_m_audio.PlayWithIndex(0);
		}
		
		// Records that Play ran, so an effect whose particles have not started yet is not
		// destroyed before it plays.
		_m_play = true;
	}
	
	public void Stop() {
		foreach( ParticleSystem ps in _m_pss ) {
			ps.Stop();
		}
		
		if(_m_audio != null) {
			_m_audio.Stop();
		}
		
		_m_play = false;
	}
	
	protected void Awake() {
		_m_pss = GetComponentsInChildren<ParticleSystem>();
		_m_audio = GetComponent<XAudio>();
	}
	
	protected void Update() {
		if(m_autoDelete && _m_play && !isPlaying) {
			if(_m_onDeadDelegate != null) {
				_m_onDeadDelegate();
			}
			_m_onDeadDelegate = null;
			Destroy(gameObject);
		}
	}
}
