/*
 * Stretches and aims the arm or chain sprite between the character's "right arm/grab position"
 * point and the grab head on every FinalSoftUpdate tick. GrabExpandBehavior enables it when a shot
 * starts. While it runs, it aims at the anchor point for nautilus names and at the grab transform
 * for all other names. It sets the tiled sprite's width from the horizontal gap, and for blitz
 * names it also swaps the piece sprite between expanded and retracted variants. Disabling it hides
 * the mesh and restores the width captured in Awake.
 */
using UnityEngine;

public class GrabChainScaleBehavior : MonoBehaviour {

	MeshRenderer mesh;
	tk2dTiledSprite sprite;
	Transform arm;
	Transform grab;
	Transform grabSprite;
	Transform player;
	Transform anchor;
	GrabExpandBehavior shoot;
	float timeToSetRetractSpriteStraight;
	float timeLeftToChangeRetractSprite;
	float originalXScale;
	Transform armPosition;

	void Awake () {
		this.mesh = GetComponent<MeshRenderer>();
		this.sprite = GetComponent<tk2dTiledSprite>();
		this.arm = transform;
		this.grab = transform.parent.parent.FindChild("grab");
		this.grabSprite = this.grab.Find("sprite");
		this.player = transform.parent.parent;
		// The anchor is looked up only for nautilus names; leaving it null makes SoftUpdate aim at
		// the grab transform instead.
		if (this.player.name.Contains("nautilus")) {
			this.anchor = this.grabSprite.Find("anchor point");
		}
		else {
			this.anchor = null;
		}
		this.shoot = this.grab.GetComponent<GrabExpandBehavior>();
		this.timeToSetRetractSpriteStraight = 0.05f;
		// The starting tiled width is kept so OnEnable and OnDisable can put it back after
		// SoftUpdate has resized it.
		this.originalXScale = this.sprite.dimensions.x;
		this.armPosition = this.arm.parent.FindChild("right arm").FindChild("grab position");
	}

	void OnEnable() {
		this.mesh.enabled = true;
		this.sprite.dimensions = new Vector2(this.originalXScale, this.sprite.dimensions.y);
		this.grabSprite.transform.rotation = Quaternion.Euler(0, 0, 0);
		// Resets the countdown so the two-step retracted sprite swap plays again on every shot.
		this.timeLeftToChangeRetractSprite = this.timeToSetRetractSpriteStraight;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
		if (this.mesh != null) {
			this.mesh.enabled = false;
		}
		if (this.sprite != null) {
			this.sprite.dimensions = new Vector2(this.originalXScale, this.sprite.dimensions.y);
		}
	}
	
	void SoftUpdate(GameObject dispatcher) {
		this.arm.position = new Vector3(this.armPosition.position.x, this.armPosition.position.y, this.arm.position.z);
		Vector3 goalPosition = this.anchor != null ? this.anchor.position : this.grab.position;
		// The absolute x gap keeps the angle between -90 and 90 degrees on either side: a goal 1
		// up and 1 to the left gives 45, the same as 1 up and 1 to the right.
		float angle = Mathf.Atan2(goalPosition.y - this.arm.position.y, Mathf.Abs(goalPosition.x - this.arm.position.x)) * Mathf.Rad2Deg;
		this.arm.transform.rotation = Quaternion.Euler(0, 0, angle);
		if (player.name.Contains("blitz")) {
			this.grabSprite.transform.rotation = Quaternion.Euler(0, 0, angle);
		}
		if (player.name.Contains("blitz")) {
			string characterName = string.Empty;
			if (player.name.Contains("piltover")) {
				characterName = "PB-";
			}
			else if (player.name.Contains("definitelynot")) {
				characterName = "definitelynotblitz-";
			}
			// The name checks stop the sprite and its height from being set again every tick. For
			// plain blitz names, characterName stays empty, so the name has no prefix.
			if (this.shoot.enabled && !this.sprite.name.Contains("expanded")) {
				this.sprite.SetSprite(string.Format("{0}arm-punch-expanded-piece", characterName));
				this.sprite.dimensions = new Vector2(this.sprite.dimensions.x, 8);
			}
			else if (!this.shoot.enabled && !this.sprite.name.Contains("2") && this.timeLeftToChangeRetractSprite > 0) {
				if (!this.sprite.name.Contains("retracted")) {
					this.sprite.SetSprite(string.Format("{0}arm-punch-retracted-piece", characterName));
					this.sprite.dimensions = new Vector2(this.sprite.dimensions.x, 7);
				}
				this.timeLeftToChangeRetractSprite -= Time.deltaTime;
				if (this.timeLeftToChangeRetractSprite <= 0) {
					this.sprite.SetSprite(string.Format("{0}arm-punch-retracted-piece-2", characterName));
					this.sprite.dimensions = new Vector2(this.sprite.dimensions.x, 3);
				}
			}
		}
		// A small offset scaled by the player's x scale is added, so it points the same way the
		// player faces.
		float distance = goalPosition.x - this.arm.position.x + 0.025f * this.player.localScale.x;
		// A gap of zero or less gives a near-zero width rather than zero. Arcade names drop 20
		// pixels from the converted length.
		float width = distance <= 0 ? 0.0001f : PixelPerfect.ToPixels(Mathf.Abs(distance),CameraManager.instance.main) - (player.name.Contains("arcade") ? 20 : 0);
		// Half the pixel length is used; for example, a 100-pixel gap gives a tiled width of 50.
		this.sprite.dimensions = new Vector2(width / 2, this.sprite.dimensions.y);
	}
}
