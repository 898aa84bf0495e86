using UnityEngine;

// Abstract class to allow for spawning objects out of view with right sideward movement.
public abstract class SpawnBehavior : MonoBehaviour {
	/// <summary>
	/// Used directly as an index into LaneManager lanes and spawns by every subclass.
	/// </summary>
	public int currentLane;
	public float timeToDelay;
	public Enums.PoroSpeed speed;
	public Enums.PoroPattern pattern;
	
	protected int maxSpawns;
	
	protected GameObjectPool pool; // Set in OnEnable
	protected bool isSpawning; // Restricts the amount of subsequent spawns of the same type.


}
