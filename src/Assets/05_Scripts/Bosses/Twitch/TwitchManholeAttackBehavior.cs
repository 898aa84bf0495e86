/*
 * Starts a manhole attack. It passes the row count to the spawn behaviour; phase 1 spawns at once,
 * while later phases first run the move to the upper pipe. Setting isDone to true disables it,
 * then enables the entrance in phase 1 or asks the manager for the next action.
 */
using UnityEngine;

public class TwitchManholeAttackBehavior : MonoBehaviour {
	public int				numPoroRowsToSpawnManhole;

	private bool _isDone;

	private TwitchMoveToUpperPipeBehavior	pipe;
	private TwitchSpawnManholeAndAttackBehavior				spawn;

	private void Awake() {
		pipe = GetComponent<TwitchMoveToUpperPipeBehavior>();
		spawn = GetComponent<TwitchSpawnManholeAndAttackBehavior>();
	}

	private void OnEnable() {
		// This goes through the property, and false only stores the value.
		isDone = false;

		spawn.numPoroRowsToSpawn = numPoroRowsToSpawnManhole;

		if (TwitchBossManager.instance.currentPhase <= 1) {
			spawn.enabled = true;
		}
		else {
			pipe.enabled = true;
		}
	}

	private void OnDisable() {
		pipe.enabled = false;
		spawn.enabled = false;
	}

	public bool isDone {
		get {
			return _isDone;
		}

		set {
			_isDone = value;
			if (_isDone) {
				this.enabled = false;
				if (TwitchBossManager.instance.currentPhase <= 1) {
					this.gameObject.GetComponent<TwitchEntranceBehavior>().enabled = true;
				}
				else {
					TwitchBossManager.instance.SetNewAction();
				}
			}
		}
	}
}
