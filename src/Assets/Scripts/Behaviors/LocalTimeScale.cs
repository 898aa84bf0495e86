using UnityEngine;

//	How much an object's own time is slowed (0 leaves it at the game's time); TimeManager reads it for the object's movement.
public class LocalTimeScale : MonoBehaviour
{
	public float factor;
}
