/*
 * Drives three child CircleTool rings as one effect. Awake finds the rings by child name and hides
 * their objects. OnEnable shows them, applies the configured widths, segment count and radii, then
 * subscribes to SoftPauseScript's EarlySoftUpdate channel. Each early soft update compares
 * segments and radius with the values seen on the last tick and re-applies only the one that
 * changed to all three rings. The alpha property writes one alpha to every ring's start and end
 * colors and keeps each ring's own RGB. OnDisable unsubscribes, then hides and disables the rings.
 */
using UnityEngine;

public class PowerupExplosionRingBehavior : MonoBehaviour {
	public float outerWidth;
	public float midWidth;
	public float innerWidth;
	public int segments;
	public float radius;

	private CircleTool outer;
	private CircleTool mid;
	private CircleTool inner;
	
	/// <summary>
	/// Values applied on the previous soft update; SoftUpdate compares against them so ring
	/// geometry is rewritten only when the public fields change.
	/// </summary>
	private int lastSegments;
	private float lastRadius;

	public float alpha {
		get{
			// Only the outer ring is read; the setter keeps all three rings at the same alpha.
			return outer.currentStartColor.a;
		}
		set {
			//set all circles to have transparency, keeping the same color
			Color outerStart = new Color (outer.startColor.r, outer.startColor.g, outer.startColor.b, value);
			Color outerEnd = new Color (outer.endColor.r, outer.endColor.g, outer.endColor.b, value);
			outer.currentStartColor = outerStart;
			outer.currentEndColor = outerEnd;
			outer.line.SetColors (outerStart, outerEnd);
			
			Color midStart = new Color (mid.startColor.r, mid.startColor.g, mid.startColor.b, value);
			Color midEnd = new Color (mid.endColor.r, mid.endColor.g, mid.endColor.b, value);
			mid.currentStartColor = midStart;
			mid.currentEndColor = midEnd;
			mid.line.SetColors (midStart, midEnd);
			
			Color innerStart = new Color (inner.startColor.r, inner.startColor.g, inner.startColor.b, value);
			Color innerEnd = new Color (inner.endColor.r, inner.endColor.g, inner.endColor.b, value);
			inner.currentStartColor = innerStart;
			inner.currentEndColor = innerEnd;
			inner.line.SetColors (innerStart, innerEnd);
		}
	}
	
	void Awake () {
		Transform myTransform = transform;
		//re-get circle components after instantiation
		outer = myTransform.FindChild ("outer ring").GetComponent<CircleTool>();
		mid = myTransform.FindChild ("mid ring").GetComponent<CircleTool>();
		inner = myTransform.FindChild ("inner ring").GetComponent<CircleTool>();
		
		//also disable the meshes, because it's by default these are enabled
		outer.gameObject.SetActive (false);
		mid.gameObject.SetActive (false);
		inner.gameObject.SetActive (false);
	}
	
	void OnEnable () {
		//activate the circles
		outer.gameObject.SetActive (true);
		mid.gameObject.SetActive (true);
		inner.gameObject.SetActive (true);
		
		//set their widths
		outer.width = outerWidth;
		mid.width = midWidth;
		inner.width = innerWidth;
		
		//update all properties
		SetSegments ();
		SetRadii ();
		
		//enable rings
		outer.enabled = true;
		mid.enabled = true;
		inner.enabled = true;
		
		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}
	
	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
		
		// The null checks cover rings that are already destroyed, as can happen when the whole
		// hierarchy is torn down.
		if (outer != null) {
			outer.gameObject.SetActive (false);
			outer.enabled = false;
		}
		if (mid != null) {
			mid.gameObject.SetActive (false);
			mid.enabled = false;
		}
		if (inner != null) {
			inner.gameObject.SetActive (false);
			inner.enabled = false;
		}
	}

	void SoftUpdate (GameObject dispatcher){
		//update if smt changed
		if (lastSegments != segments)
			SetSegments();
		// This is an exact float comparison, so any change to radius, however small, re-applies
		// all radii.
		if (lastRadius != radius)
			SetRadii();
		
		//keep a copy of old values
		lastSegments = segments;
		lastRadius = radius;
	}
	
	private void SetSegments() {
		outer.segments = segments;
		mid.segments = segments;
		inner.segments = segments;
	}
	
	private void SetRadii () {
		//based on base radius, add width
		outer.radius = radius + outerWidth;
		mid.radius = radius + innerWidth;
		inner.radius = radius;
	}
}
