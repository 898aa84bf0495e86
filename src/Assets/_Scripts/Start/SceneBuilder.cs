using UnityEngine;

//	Makes the objects that a scene or a prefab would hold, by name, with their components.
public static class SceneBuilder
{
	public static GameObject Make(string name, Transform parent, params System.Type[] components)
	{
		GameObject obj = new GameObject(name);
		if (parent != null)
		{
			obj.transform.SetParent(parent, false);
		}
		foreach (System.Type type in components)
		{
			obj.AddComponent(type);
		}
		return obj;
	}

	public static T Make<T>(string name, Transform parent) where T : Component
	{
		return Make(name, parent, typeof(T)).GetComponent<T>();
	}

	//	A label showing a text: the texts that the program prints.
	public static UILabel Label(string name, Transform parent, string text)
	{
		UILabel label = Make<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	//	A button: a collider the click lands on, and the behaviour that hears OnPress and OnClick.
	public static GameObject Button(string name, Transform parent, params System.Type[] behaviours)
	{
		GameObject button = Make(name, parent, typeof(BoxCollider), typeof(UIButton));
		foreach (System.Type type in behaviours)
		{
			button.AddComponent(type);
		}
		return button;
	}
}
