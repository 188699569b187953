/*
 * Plays a cut scene by switching from the game camera to a child camera, running this object's
 * Animation and showing a child sprite. TheEnd restores the game camera, hides the sprite and runs
 * the callback registered by Play once. Stop also restores the cameras but drops the callback
 * without running it.
 */
using UnityEngine;

public class XCutScene : MonoBehaviour
{
	public  XSFX m_bomb;
	public 	GameObject m_bombRefPos;
	
	public delegate void CutSceneTheEndDelegate();
	private CutSceneTheEndDelegate _m_cutSceneTheEndDel = null;
	
	private Animation 	_m_animation;
	private Camera		_m_cutSceneCam;
	private PackedSprite	_m_leadingRole;
	private XAudio			_m_audio;
	
	public void Play( CutSceneTheEndDelegate del )
	{
		if( del != null ){
			// Callbacks are combined with +=, so two Play calls before the end run both.
			_m_cutSceneTheEndDel += del;
		}
		
		// Relies on Awake having found a child camera.
		_m_cutSceneCam.enabled = true;
		XGameRuleManager.instance.gameCamera.enabled = false;
		
		if( _m_animation != null ){
			_m_animation.Play();
		}
		
		if( _m_leadingRole != null ){
			_m_leadingRole.Hide( false );
			_m_leadingRole.PlayAnim( 0 );
		}
	}
	
	public void Stop()
	{
		if( _m_cutSceneTheEndDel != null ){
			_m_cutSceneTheEndDel = null;
		}
		
		if( _m_animation != null ){
			_m_animation.Stop();
		}
		
		if( _m_leadingRole != null ){
			_m_leadingRole.Hide( true );
			_m_leadingRole.StopAnim();
		}
		
		_m_cutSceneCam.enabled = false;
		XGameRuleManager.instance.gameCamera.enabled = true;		
	}
	
	
	protected void Awake()
	{
		_m_animation = GetComponent<Animation>();
		_m_audio = GetComponent<XAudio>();
		
		_m_cutSceneCam = GetComponentInChildren<Camera>();
		if( _m_cutSceneCam != null ){
			_m_cutSceneCam.enabled = false;
		}
		
		_m_leadingRole = GetComponentInChildren<PackedSprite>();
		if( _m_leadingRole != null ){
			_m_leadingRole.Hide( true ); //一開始先不出現
		}
	}
	
	void LeadingRoleJump()
	{
		if( _m_leadingRole != null ){
			_m_leadingRole.PlayAnim( 1 );
		}
	}
	
	void TheEnd()
	{
		// The callback is cleared after it runs, so a later TheEnd without a new Play calls
		// nothing.
		_m_cutSceneCam.enabled = false;
		XGameRuleManager.instance.gameCamera.enabled = true;
		
		if( _m_leadingRole != null ){
			_m_leadingRole.Hide( true );
		}
		
		if( _m_cutSceneTheEndDel != null ){
			_m_cutSceneTheEndDel();
		}
		_m_cutSceneTheEndDel = null;
	}
	
	void Bomb()
	{
		if( m_bomb != null ){
			XSFX bomb = GameObject.Instantiate( m_bomb ) as XSFX;
			if( bomb != null ){
				bomb.transform.position = m_bombRefPos.transform.position;
				// Parents the effect to the terrain object rather than the cut scene.
				bomb.transform.parent = XGameRuleManager.instance.terrainGenerate.transform;
				bomb.m_autoDelete = true;
				bomb.Play( null );
			}
		}
	}
	
	void PlaySound()
	{
		// Plays the first clip of this object's XAudio.
		_m_audio.PlayWithIndex(0);
	}
}
