/*
 * Holds only a layer mask, set on the component, for other code to read.
 */
using UnityEngine;

public class GrabHemisphereClickScript : MonoBehaviour
{
	public LayerMask layerMask;
}
