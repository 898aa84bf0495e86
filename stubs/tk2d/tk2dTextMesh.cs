// Stand-in for 2D Toolkit (see README.md): a text mesh holds its text, colour and scale and draws nothing.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField]
	private string _text = "";
	[SerializeField]
	private Color _color = Color.white;
	[SerializeField]
	private Vector3 _scale = new Vector3(1.0f, 1.0f, 1.0f);

	public string text
	{
		get
		{
			return _text;
		}
		set
		{
			_text = value;
		}
	}

	public Color color
	{
		get
		{
			return _color;
		}
		set
		{
			_color = value;
		}
	}

	public Vector3 scale
	{
		get
		{
			return _scale;
		}
		set
		{
			_scale = value;
		}
	}
}
