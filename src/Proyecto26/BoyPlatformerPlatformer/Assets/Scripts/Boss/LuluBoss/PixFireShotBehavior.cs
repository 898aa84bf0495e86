/*
 * On each enable, fires one missile from this position with zero rotation and disables itself,
 * unless Lulu is being hit.
 */
using UnityEngine;

public class PixFireShotBehavior : MonoBehaviour {
	
	private Transform myTransform;
	private GameObjectPool shotPool;
	
	void Awake() {
		this.myTransform = this.transform;
		this.shotPool = PrefabManager.instance.ObjectPool("missile");
	}
	
	void OnEnable() {
		if (!LuluBossManager.instance.isBeingHit) {
			float angle = 0.0f;

			this.shotPool.Spawn(this.myTransform.position, Quaternion.Euler(new Vector3(0.0f, 0.0f, angle)));
			this.enabled = false;
		}
	}
}
