/*
 * Keeps a stack of pooled armor objects parented to a poro, and keeps their sprites and heights in
 * step with the poro's animation. OnEnable fills the list from the "poroArmor" pool up to
 * maxArmors and registers SoftUpdate on the late soft update. SoftUpdate tops up the list whenever
 * it holds fewer than numArmors, then sets each armor's sprite and local y from the parent's
 * current clip and frame. Callers take armors off the top with RemoveTopArmor and pass them to
 * DestroyArmor, which plays a break animation; when that animation completes,
 * OnArmorDestroyComplete drops the armor from the list and returns it to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArmoredPoroBehavior : MonoBehaviour {
	
	public int maxArmors;
	private int numArmors;
	
	public List<GameObject> armors;
	private int topArmorIndex;
	
	// cache component references
	private Transform poroTransform;
	
	private GameObjectPool armorPool;
	
	private Enums.SpecialPoroType type;
	private string warMageString;
	
	/// <summary>
	/// Yields null when no armor is counted, when the index has fallen below zero, or when the list
	/// is missing or empty; otherwise it yields the element at topArmorIndex.
	/// </summary>
	public GameObject topArmor { get { return numArmors > 0 && topArmorIndex >= 0 && armors != null && armors.Count > 0 ? armors[topArmorIndex] : null; } }

	void Awake() {
		poroTransform = transform;
	}
	
	void OnEnable() {
		
		// spawn armors to match the maxArmors
        if (armorPool == null) {
            // The pool is looked up on the first enable and kept across later disable/enable
            // cycles.
            armorPool = PrefabManager.instance.ObjectPool("poroArmor");
        }
		numArmors = maxArmors;
		armors = new List<GameObject>();
		PopulateArmorList();
		// The top is the last armor spawned, so maxArmors 3 gives topArmorIndex 2.
		topArmorIndex = armors.Count - 1;
		
		IAmPoroBehavior hasType = GetComponent<IAmPoroBehavior>();
		type = hasType.poroType;
		// This prefix goes into the sprite names used in SoftUpdate, so a WarMage poro gets the
		// "warmage-" variants.
		warMageString = type == Enums.SpecialPoroType.WarMage ? "warmage-" : string.Empty;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
		
	}
	
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
		if (armors != null && armorPool != null) {
			for (int i = 0; i < armors.Count; ++i) {
				armorPool.Unspawn(armors[i]); // disable the armor
				// Dropping the completion handler here stops a pooled armor from calling back into
				// this poro after the pool reuses it.
				armors[i].GetComponent<tk2dSpriteAnimator>().AnimationCompleted -= OnArmorDestroyComplete; // clean up delegate registration
			}
			armors = new List<GameObject>();
		}
	}
	
	void PopulateArmorList() {
		
		// Spawning starts at the current count, so only missing armors are added; with 1 listed
		// and numArmors 3, indices 1 and 2 are spawned.
		int startingIndex = armors.Count;
		for (int i = startingIndex; i < numArmors; ++i) {
			// spawn
			GameObject newArmor = armorPool.Spawn(poroTransform.position, Quaternion.identity, Vector3.zero, null);
			Transform newArmorTransform = newArmor.transform;
			
			// naturalize the transform
			newArmorTransform.parent = poroTransform; // parent to thsi porus
			// The z offset grows with the index (index 0 at -0.000001, index 2 at -0.000003), so
			// no two armors share a depth.
			newArmorTransform.localPosition = new Vector3(0.006237268f, newArmorTransform.localPosition.y, -0.000001f * (i + 1)); // tiny systematic offset in z and specific starting position
			newArmorTransform.GetComponent<MeshRenderer>().enabled = true; // show the armor
			newArmorTransform.GetComponent<tk2dSprite>().SetSprite("poro-armor-v2"); // set the sprite
			newArmorTransform.localScale = Vector3.one; // scale
			
			// add to list
			armors.Add(newArmor);
		}
		
	}
	
	/// <summary>
	/// Runs on the late soft update, so it reads the parent's clip and frame after the soft update
	/// has run.
	/// </summary>
	void SoftUpdate(GameObject dispatcher) {
		
		// ensure you have the right number of armors
		if (armors.Count < numArmors) {
			PopulateArmorList();
		}
		
		for (int i = 0; i < armors.Count; ++i) {
			
			Transform trans = armors[i].transform;
			tk2dSprite sprite = armors[i].GetComponent<tk2dSprite>();
			MeshRenderer mr = armors[i].GetComponent<MeshRenderer>();
			
			// Only armors that are still parented under an object whose name contains "poro", and
			// that are not showing a break sprite, are adjusted; breaking or detached armors are
			// left as they are.
			if (trans.parent != null && trans.parent.name.Contains("poro") && !sprite.CurrentSprite.name.Contains("break")) {
				
				// This height is kept when the parent has no animator or clip, or when the clip
				// matches none of the branches below.
				float z = 0.02503791f;
				
				tk2dSpriteAnimator anim = trans.parent.GetComponent<tk2dSpriteAnimator>();
				
				if (anim != null && anim.CurrentClip != null) {
					
					string currentClipName = anim.CurrentClip.name;
					if (currentClipName.Contains("run") && !currentClipName.Contains("bump")) {
						
						// Run frames 0 to 3 each map to a height, with frame 2 the lowest; any
						// other frame keeps the default.
						switch(anim.CurrentFrame) {
							case 0:
								z = 0.02503791f;
								break;
							case 1:
								z = 0.02500671f;
								break;
							case 2:
								z = 0.0125f;
								break;
							case 3:
								z = 0.02500671f;
								break;
						}
						sprite.SetSprite(string.Format("poro-{0}armor-v2", warMageString));
						mr.enabled = true;
						
					} else if (currentClipName.Contains("bump_jump")) {
						
                        string parentSpriteName = trans.parent.GetComponent<tk2dSprite>().CurrentSprite.name;
                        // The frame is read from the last two characters of the parent's sprite
                        // name, so a name ending in "11" gives 11; int.Parse throws if those
                        // characters are not digits.
                        int frame = int.Parse(parentSpriteName.Substring(parentSpriteName.Length - 2));
						
						if (frame == 1 || frame == 11) {
							sprite.SetSprite(string.Format("poro-{0}armor-bump-1", warMageString));
							mr.enabled = true;
						} else {
							sprite.SetSprite(string.Format("poro-{0}armor-bump-2", warMageString));
							mr.enabled = true;
						}
						
						if (frame == 1) {
							z = 0.006284129f;
						} else if (frame == 11) {
							z = 0.007194191f;
						} else {
							z = 0.04387367f;
						}
						
					} else if (currentClipName.Contains("bump_run")) {
						
						tk2dSprite parentSprite = trans.parent.GetComponent<tk2dSprite>();
                        // Here only the last character is read. Odd frames pick a numbered sprite
                        // (frame 3 gives "Poro-bump-run-armor-3"), even frames share one sprite,
                        // and only frame 4 changes the height.
                        int frame = int.Parse(parentSprite.CurrentSprite.name.Substring(parentSprite.CurrentSprite.name.Length - 1));
						if (frame % 2 == 1) {
							sprite.SetSprite(string.Format("Poro-bump-run-{0}armor-{1}", warMageString, frame));
						} else {
							sprite.SetSprite(string.Format("Poro-bump-run-{0}armor-2and4 copy", warMageString));
						}
						
						if (frame == 4) {
							z = 0.04372829f;
						}
                        mr.enabled = true;
						
					}
					
				}
				
				// Only y changes; x and z keep the values set in PopulateArmorList.
				trans.localPosition = new Vector3(trans.localPosition.x, z, trans.localPosition.z);
				
			}
			
		}
		
	}
	
	public GameObject GrabTopArmor(Transform grab) {
		// Hands back the current top without changing the index or the count.
		return topArmor;
	}
	
	/// <summary>
	/// The armor stays in the armors list until OnArmorDestroyComplete removes it. With no armor
	/// left this returns null but still lowers both values.
	/// </summary>
	public GameObject RemoveTopArmor() {
		GameObject armorToBeGrabbed = topArmor;
		--topArmorIndex;
		--numArmors;
		return armorToBeGrabbed;
	}
	
	public void DestroyArmor(GameObject armor) {
		
		// animate armor destroying
		armor.GetComponent<tk2dSpriteAnimator>().Play(string.Format("{0}armor_break", type == Enums.SpecialPoroType.WarMage ? "war_mage_" : string.Empty));
		// The handler fires once the break clip completes.
		armor.GetComponent<tk2dSpriteAnimator>().AnimationCompleted += OnArmorDestroyComplete;
		
		// spawn particle system for building up debris
		GameObject bitsObj = PrefabManager.instance.ObjectPool("poroArmorExplosion").Spawn(armor.transform.position, Quaternion.identity, Vector3.zero, null);
		bitsObj.GetComponent<RunAwayFromPlayerBehavior>().SetType(type, false);
		ParticleSystem bits = bitsObj.GetComponent<ParticleSystem>();
		bits.GetComponent<Renderer>().material = type == Enums.SpecialPoroType.WarMage ? MaterialManager.instance.warMageArmorBits : MaterialManager.instance.armorBits;
		// Twenty debris particles are emitted in one burst, and then the delayed-destroy behavior
		// is switched on.
		bits.Emit(20);
		bitsObj.GetComponent<DestroyAfterDelayBehavior>().enabled = true;
		
		// play sfx
		BPRSoundManager.instance.PlaySound(Constants.instance.PORO_SHIELD_BREAK_SOUND, 1.0f);
		
	}
	
	/// <summary>
	/// The handler unsubscribes itself first so that later animations on the reused pooled object
	/// do not call it again; the armor is detached and removed from the list before it goes back to
	/// the pool.
	/// </summary>
	void OnArmorDestroyComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		// clean up delegate registration
		animator.AnimationCompleted -= OnArmorDestroyComplete;
		// empty the armor object's parent transform; break complete
		GameObject armor = animator.gameObject;
		armor.transform.parent = null;
		// unspawn
		armors.Remove(armor);
		armorPool.Unspawn(armor);
	}
	
}
