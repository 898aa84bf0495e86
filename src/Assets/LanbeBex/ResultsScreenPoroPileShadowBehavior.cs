/*
 * Positions and sizes a shadow sprite under a pile, updated on the FinalSoftPause channel.
 * OnEnable clears poros and urf, and other code is expected to fill them afterwards. Each tick
 * centers the shadow on the span of the poros' local x positions and widens it with that span.
 * With no poros the shadow falls back to a fixed size offset from urf, and with neither it is
 * hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResultsScreenPoroPileShadowBehavior : MonoBehaviour {
	public List<Transform> poros;
	public Transform urf;
	
	private Transform myTransform;
	private tk2dSprite sprite;
	private MeshRenderer mesh;
	
	void Awake () {
		myTransform = transform;
		sprite = GetComponent<tk2dSprite>();
		mesh = GetComponent<MeshRenderer>();
	}
	
	void OnEnable () {
		// Both references are cleared on every enable, so entries from a previous showing are
		// never reused.
		poros = new List<Transform>();
		urf = null;
		
		mesh.enabled = false;
		
		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.FinalSoftPause, SoftUpdate);
	}
	
	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.FinalSoftPause, SoftUpdate);
	}

	void SoftUpdate (GameObject dispatcher) {
		if (poros.Count > 0) {
			mesh.enabled = true;

			//get min and max x coord
			float min = poros[0].localPosition.x;
			float max = poros[0].localPosition.x;

			// The else-if is valid because the first element seeds both min and max, so no value
			// can be both below min and above max.
			for (int i = 1; i < poros.Count; i++) {
				if (poros[i].localPosition.x < min) {
					min = poros[i].localPosition.x;
				} else if (poros[i].localPosition.x > max) {
					max = poros[i].localPosition.x;
				}
			}

			//also find if there's less than 25 and if so, adjust accordingly
			float pixelsToOffsetAtMost = 22.75f;
			// Small piles get extra padding on each side. For example, 5 poros gives 22.75 × 20/25
			// = 18.2, while 25 or more gives 0; the Clamp keeps the result within [0, 22.75].
			float pixelsToOffset = pixelsToOffsetAtMost * Mathf.Max (0, (25 - poros.Count) / 25f);
			float finalOffset = Mathf.Clamp (pixelsToOffset, 0, pixelsToOffsetAtMost);

			//apply offset
			min -= finalOffset;
			max += finalOffset;

			//set pos
			myTransform.localPosition = new Vector3 ((min + max)/2, myTransform.localPosition.y, myTransform.localPosition.z);
			//set scale
			sprite.scale = new Vector3 (Mathf.Max (240, (max - min)*3.5f), Mathf.Max (240, (max - min)*1.4f), 1);
		} else {
			if (urf != null) {
				mesh.enabled = true;
				myTransform.localPosition = new Vector3 (urf.localPosition.x - 15, myTransform.localPosition.y, myTransform.localPosition.z);
				sprite.scale = new Vector3 (640, 320, 1);
			} else {
				mesh.enabled = false;
			}
		}
	}
}
