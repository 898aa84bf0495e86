using UnityEngine;

public static class ExtensionMethods
{
}
