using UnityEngine;

public class MaterialManager : MonoBehaviour
{
}
