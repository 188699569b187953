/*
 * A serializable set of terrain prefabs of one Type, set up in the inspector and used by
 * XTerrainGenerate. Its Gen methods instantiate the exit piece, the opening piece or a random
 * piece. genIn arms a one-shot flag, so the next random request returns the entry piece instead.
 */
using UnityEngine;
using System;

[Serializable]
public class XTerrainGroup {
	public enum Type {
		FOREST = 0,
		GRASSLAND,
		DESERT,
		VALLEY,
		PIT,
	}
	public Type m_type = Type.DESERT;
	public XTerrain m_in;
	public XTerrain m_out;
	public XTerrain m_beginning;
	public XTerrain[] m_terrains;
	
	bool _m_genIn = false;
	
	internal bool genIn {
		set {
			_m_genIn = value;
		}
	}
	
	internal XTerrain GenOutTerrain() {
		return UnityEngine.Object.Instantiate(m_out) as XTerrain;
	}
	
	internal XTerrain GenBeginningTerrain() {
		// Null when no beginning prefab is set, in which case SetCurTerrain falls back to a random
		// piece.
		if(m_beginning != null) {
			return UnityEngine.Object.Instantiate(m_beginning) as XTerrain;
		}
		return null;
	}
	
	internal XTerrain GenRandomTerrain() {
		if(_m_genIn) {
			_m_genIn = false;
			return UnityEngine.Object.Instantiate(m_in) as XTerrain;
		}
		
		// Random.Range with ints excludes the maximum, so indexes run from 0 to Length-1.
		return UnityEngine.Object.Instantiate(m_terrains[UnityEngine.Random.Range(0, m_terrains.Length)]) as XTerrain;
	}
}
