/*
 * Keeps a trap sprite and a rope sprite on a poro in step with the poro's animation on every
 * FinalSoftUpdate. The current clip name picks a branch, and either the animator frame or the
 * two-digit number at the end of the poro sprite name picks the trap's local offset and the sprite
 * names. Enabling shows both meshes and disabling hides them. HideTrap hides only the trap, after
 * which the squeeze and nautilus branches leave the trap sprite alone while the rope keeps
 * updating.
 */
using UnityEngine;

public class TrapPoroBehavior : MonoBehaviour {

	Transform trapTransform;
	MeshRenderer trapMesh;
	tk2dSprite trapSprite;
	Transform ropeTransform;
	MeshRenderer ropeMesh;
	tk2dSprite ropeSprite;
	tk2dSprite poroSprite;
	tk2dSpriteAnimator poroAnimator;

	void Awake() {
		this.trapTransform = transform.Find("trap");
		this.trapMesh = this.trapTransform.GetComponent<MeshRenderer>();
		this.trapSprite = this.trapTransform.GetComponent<tk2dSprite>();
		this.ropeTransform = this.trapTransform.Find("rope");
		this.ropeMesh = this.ropeTransform.GetComponent<MeshRenderer>();
		this.ropeSprite = this.ropeTransform.GetComponent<tk2dSprite>();
		this.poroSprite = GetComponent<tk2dSprite>();
		this.poroAnimator = GetComponent<tk2dSpriteAnimator>();
	}

	void OnEnable() {
		this.trapMesh.enabled = true;
		this.ropeMesh.enabled = true;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
		if (this.trapMesh != null) {
			this.trapMesh.enabled = false;
		}
		if (this.ropeMesh != null) {
			this.ropeMesh.enabled = false;
		}
	}

	void SoftUpdate(GameObject dispatcher) {
		// Offsets start at zero, so having no clip or an unlisted frame puts the trap at its
		// parent's origin.
		float trapPositionX = 0;
		float trapPositionY = 0;
		if (this.poroAnimator.CurrentClip != null) {
			string animationName = this.poroAnimator.CurrentClip.name;

			string imageNumber;
			string spriteName;
			int spriteInt;
			if (animationName.Contains("run") && !animationName.Contains("bump")) {
				switch (this.poroAnimator.CurrentFrame) {
				case 0:
				case 1:
					trapPositionX = -0.05624288f;
					trapPositionY = 0.06246568f;
					break;
				case 2:
					trapPositionX = -0.05624288f;
					trapPositionY = 0.04999902f;
					break;
				case 3:
					trapPositionX = -0.05624288f;
					trapPositionY = 0.0625058f;
					break;
				}
				this.trapSprite.SetSprite("poro-trap-run-trap");
				this.ropeSprite.SetSprite("poro-trap-run-rope");
			}
			else if (animationName.Contains("bump_run")) {
				switch (this.poroAnimator.CurrentFrame) {
				case 0:
					trapPositionX = 0;
					trapPositionY = 0.01232373f;
					break;
				case 1:
					trapPositionX = 0;
					trapPositionY = -0.00625232f;
					break;
				case 2:
					trapPositionX = 0.006276786f;
					trapPositionY = 0.01252397f;
					break;
				case 3:
					trapPositionX = 0;
					trapPositionY = 0.03748532f;
					break;
				}
				// Frame indexes start at 0 and names at 01, so frame 2 selects "...-03"; the
				// literal 0 pads single digits.
				imageNumber = (this.poroAnimator.CurrentFrame + 1).ToString();
				this.trapSprite.SetSprite(string.Format("poro-trap-bump-run-trap-0{0}", imageNumber));
				this.ropeSprite.SetSprite(string.Format("poro-trap-bump-run-rope-0{0}", imageNumber));
			}
			else if (animationName.Contains("bump_jump")) {
				spriteName = this.poroSprite.CurrentSprite.name;
				// The last two characters of the poro sprite's name are parsed; 1 or 11 uses the
				// 01 pose, and every other number uses the 03 pose.
				spriteInt = int.Parse(spriteName.Substring(spriteName.Length - 2));
				if (spriteInt == 1 || spriteInt == 11) {
					trapPositionX = -0.0437561f;
					trapPositionY = 0.05001212f;
					this.trapSprite.SetSprite(string.Format("poro-trap-bump-jump-trap-01"));
					this.ropeSprite.SetSprite(string.Format("poro-trap-bump-jump-rope-01"));
				}
				else {
					trapPositionX = -0.06231225f;
					trapPositionY = 0.06870209f;
					this.trapSprite.SetSprite(string.Format("poro-trap-bump-jump-trap-03"));
					this.ropeSprite.SetSprite(string.Format("poro-trap-bump-jump-rope-03"));
				}
			}
			else if (!animationName.Contains("nautilus")) {
				if (animationName.Contains("squeeze")) {
					trapPositionX = -0.05000198f;
					trapPositionY = 0.02497396f;
					imageNumber = (this.poroAnimator.CurrentFrame + 1).ToString();
					if (this.trapMesh.enabled) {
						this.trapSprite.SetSprite(string.Format("poro-trap-squeeze-trap-0{0}", imageNumber));
					}
					this.ropeSprite.SetSprite(string.Format("poro-trap-squeeze-rope-0{0}", imageNumber));
				}
				else if (animationName.Contains("pull")) {
					// Pull continues the squeeze rope numbering, so frame 0 shows rope 04.
					this.ropeSprite.SetSprite(string.Format("poro-trap-squeeze-rope-0{0}", (this.poroAnimator.CurrentFrame + 4).ToString()));
				}
			}
			else if (animationName.Contains("squeeze") || animationName.Contains("pull") || animationName.Contains("stuff")) {
				spriteName = this.poroSprite.CurrentSprite.name;
				// Mathf.Abs handles a two-character suffix that includes a minus sign: "-2" parses
				// to -2 and becomes 2.
				spriteInt = Mathf.Abs(int.Parse(spriteName.Substring(spriteName.Length - 2)));
				// Only numbers 1 to 3 have offsets; higher numbers leave the trap at zero.
				switch (spriteInt) {
				case 1:
					trapPositionX = -0.05f;
					trapPositionY = 0.04376556f;
					break;
				case 2:
				case 3:
					trapPositionX = -0.0375042f;
					trapPositionY = 0.01875309f;
					break;
				}
				if (this.trapMesh.enabled) {
					this.trapSprite.SetSprite(string.Format("poro-grab-nautilus-trap-0{0}", spriteInt.ToString()));
				}
				// Past number 3, the rope is hidden instead of updated.
				if (spriteInt <= 3) {
					this.ropeSprite.SetSprite(string.Format("poro-grab-nautilus-rope-0{0}", spriteInt.ToString()));
				}
				else {
					this.ropeMesh.enabled = false;
				}
			}
		}
		// The z value is kept so that only the x and y offsets change.
		this.trapTransform.localPosition = new Vector3(trapPositionX, trapPositionY, this.trapTransform.localPosition.z);
	}

	/// <summary>
	/// Only the trap mesh is hidden, and the rope keeps updating.
	/// </summary>
	public void HideTrap() {
		this.trapMesh.enabled = false;
	}
}
