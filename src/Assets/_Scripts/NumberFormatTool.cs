using UnityEngine;

public static class NumberFormatTool
{
}
