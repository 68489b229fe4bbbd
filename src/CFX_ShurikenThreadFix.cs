/*
 * When enabled, switches off emission on all child particle systems, then one frame later
 * re-enables it and restarts each with its children.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour {
	private ParticleSystem[] systems;
	
	void OnEnable () {
		systems = GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem part in systems) {
			part.enableEmission = false;
		}
		StartCoroutine("WaitFrame");
	}
	
	IEnumerator WaitFrame () {
		yield return null;
		foreach(ParticleSystem part in systems) {
			part.enableEmission = true;
                part.Play(true);
		}
	}
}
