/*
 * Declares an empty component that adds no behavior when attached.
 */
using UnityEngine;

public class SlowPoroForTimeBehavior : MonoBehaviour {}
