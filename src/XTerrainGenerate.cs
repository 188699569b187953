/*
 * Turns a four-sided terrain drum. While playing, this transform rotates about X at speed degrees
 * per second, and every 90° of accumulated turn moves the current face slot. SetCurTerrain keeps
 * the current and previous slots filled from the active XTerrainGroup and empties the other two.
 * SwitchTerrain chooses a group, holds the old group's exit piece hidden until it fills the next
 * old slot, and places the opening piece on the first switch. Reset destroys every piece and
 * returns the drum to 45° about X.
 */
using UnityEngine;

public class XTerrainGenerate : MonoBehaviour {
	public XTerrainGroup[] m_terrainGroup;
	public float m_speed = 10;
	
	/// <summary>
	/// One slot per 90° face; SetParentOfTerrain gives each slot its own fixed angle.
	/// </summary>
	XTerrain[] _m_curTerrains = new XTerrain[4];
	
	int _m_new = 1;
	int _m_old = 3;
	int _m_del = 2;
	
	XTerrainGroup _m_curTerrainGroup;
	
	bool _m_isPlay;
	
	int _m_current;
	float _m_switchAng;
	
	/// <summary>
	/// The previous group's exit piece, kept inactive until SetCurTerrain places it.
	/// </summary>
	XTerrain _m_preTerrainOut;
	
	public float speed {
		get {
			return m_speed;
		}
		
		set {
			m_speed = value;
		}
	}
	
	public bool isPlaying {
		get {
			return _m_isPlay;
		}
	}
	
	public void Play() {
		_m_isPlay = true;
	}
	
	public void Stop() {
		_m_isPlay = false;
	}
	
	public void Reset() {
		for(int i = 0; i < _m_curTerrains.Length; i ++) {
			if(_m_curTerrains[i] != null) {
				Destroy (_m_curTerrains[i].gameObject);
				_m_curTerrains[i] = null;
			}
		}
		// An exit piece not yet placed belongs to the old game.
		if(_m_preTerrainOut != null) {
			Destroy (_m_preTerrainOut.gameObject);
			_m_preTerrainOut = null;
		}
		
		transform.rotation = Quaternion.identity;
		transform.Rotate(new Vector3(45, 0, 0));
		_m_switchAng = 0;
		_m_curTerrainGroup = null;
	}
	
	public void SwitchTerrain() {
		int typeIndex = 0;
		if(_m_curTerrainGroup != null) {
			// Draws from all XTerrainGroup.Type values, five of them. The first switch draws
			// freely; later switches pass the current type to XMath.RandomRangeExclusive.
			typeIndex = XMath.RandomRangeExclusive(0, System.Enum.GetValues(typeof(XTerrainGroup.Type)).Length, (int)_m_curTerrainGroup.m_type);
		}
		else {
			typeIndex = UnityEngine.Random.Range(0, System.Enum.GetValues(typeof(XTerrainGroup.Type)).Length);
		}
		SwitchTerrain((XTerrainGroup.Type)typeIndex, true);
	}
	
	public void SwitchTerrain(XTerrainGroup.Type type, bool genIn) {
		XMain.instance.commonData.achievementSystem.FieldChanged(type);
		if(_m_curTerrainGroup != null) {
			// Created now but hidden; SetCurTerrain later uses it in place of a random piece.
			_m_preTerrainOut = _m_curTerrainGroup.GenOutTerrain();
			_m_preTerrainOut.gameObject.SetActiveRecursively(false);
		}
		
		// If several groups match, the last one wins; if none match, the previous group stays
		// current.
		foreach(XTerrainGroup tg in m_terrainGroup) {
			if(tg.m_type == type) {
				_m_curTerrainGroup = tg;
			}
		}
		
		// An empty drum means this is the first switch since launch or Reset.
		bool firsttime = true;
		foreach(XTerrain t in _m_curTerrains) {
			if(t!=null)
				firsttime = false;
		}
		
		if(firsttime) {
			// Only DESERT opens with the group's beginning piece. For other types, or when that
			// piece is null, slot 0 gets a random piece.
			if(type == XTerrainGroup.Type.DESERT) {
				SetCurTerrain(0, _m_curTerrainGroup.GenBeginningTerrain());
			}
			else {
				SetCurTerrain(0, null);
			}
		}
		else if(_m_curTerrainGroup != null) {
			// On later switches the new group is told to return its entry piece the next time it
			// generates a piece.
			_m_curTerrainGroup.genIn = genIn;
		}
	}
	
	protected void Update() {
		if(_m_isPlay && _m_curTerrainGroup != null) {
			// A positive speed gives a negative deg, so the angle falls and the -90 branch steps
			// back one slot. For example, speed 10 at 60 fps adds about -0.167° per frame and
			// reaches -90 after about 540 frames.
			float deg = -speed*Time.deltaTime;
			transform.Rotate(new Vector3(deg, 0,0));
			_m_switchAng += deg;
			if(_m_switchAng >= 90f) {
				SetCurTerrain(_m_current + 1, null);
				// Subtracting keeps any overshoot, so the next 90° is measured from the exact
				// boundary.
				_m_switchAng -= 90f;
			}
			else if(_m_switchAng <= -90f) {
				SetCurTerrain(_m_current - 1 < 0 ? 3 : _m_current-1, null);
				_m_switchAng -= -90f;
			}
		}
	}
	
	void SetCurTerrain(int index, XTerrain initTerrain) {
		
		// Slots wrap modulo 4. For example, index 4 gives current 0, new 1, del 2 and old 3.
		_m_current = index % 4;
		_m_new = (_m_current + 1) % 4;
		_m_del = (_m_new + 1) % 4;
		_m_old = _m_current - 1 < 0 ? 3 : _m_current-1;
		
		if(_m_curTerrains[_m_del] != null) {
			Destroy( _m_curTerrains[_m_del].gameObject );
			_m_curTerrains[_m_del] = null;
		}
		
		if(_m_curTerrains[_m_new] != null) {
			Destroy( _m_curTerrains[_m_new].gameObject );
			_m_curTerrains[_m_new] = null;
		}
		
		// When an exit piece is pending it goes to the old side, so a group change shows up there
		// first.
		if(_m_curTerrains[_m_old] == null) {
			if(_m_preTerrainOut == null) {
				_m_curTerrains[_m_old] = _m_curTerrainGroup.GenRandomTerrain();
				
				SetParentOfTerrain(_m_curTerrains[_m_old], _m_old);
			}
			else {
				_m_curTerrains[_m_old] = _m_preTerrainOut;
				_m_preTerrainOut.gameObject.SetActiveRecursively(true);
				_m_preTerrainOut = null;
				
				SetParentOfTerrain(_m_curTerrains[_m_old], _m_old);
			}
		}
		
		if(_m_curTerrains[_m_current] == null) {
			if(initTerrain == null) {
				_m_curTerrains[_m_current] = _m_curTerrainGroup.GenRandomTerrain();
			}
			else {
				_m_curTerrains[_m_current] = initTerrain;
			}
			
			SetParentOfTerrain(_m_curTerrains[_m_current], _m_current);
		}
	}
	
	void SetParentOfTerrain(XTerrain terr, int index) {
		if(terr == null) return;
		
		// The drum's rotation is cleared while a piece is attached, which gives slot i a world
		// angle of -90° times (i+1); slot 3 comes out at 0°. The drum's rotation is then put back
		// and the piece turns with it.
		Quaternion rotation = transform.rotation;
		transform.rotation = Quaternion.identity;
		
		terr.transform.parent = transform;
		terr.transform.rotation = Quaternion.identity;
		
		switch(index) {
		case 0:
			terr.transform.Rotate(new Vector3(-90, 0, 0), Space.World);
			break;
		case 1:
			terr.transform.Rotate(new Vector3(-180, 0, 0), Space.World);
			break;
		case 2:
			terr.transform.Rotate(new Vector3(-270, 0, 0), Space.World);
			break;
		case 3:
			terr.transform.Rotate(new Vector3(0, 0, 0), Space.World);
			break;
		}
		
		transform.rotation = rotation;
	}
}
