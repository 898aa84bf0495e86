// Stand-in for 2D Toolkit (see README.md): an animation library holds clips of frames given by sprite name (there is no art); it draws nothing.
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteAnimationFrame
{
	// Collection to take the sprite from; null means the animated sprite's own collection.
	public tk2dSpriteCollectionData spriteCollection;
	// Stand-in: the frame names its sprite (tk2d stores a sprite id into spriteCollection).
	public string spriteName = "";
}

[Serializable]
public class tk2dSpriteAnimationClip
{
	public enum WrapMode
	{
		Loop,
		LoopSection,
		Once,
		PingPong,
		RandomFrame,
		RandomLoop,
		Single
	}

	public string name = "Default";
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30.0f;
	public int loopStart = 0;
	public WrapMode wrapMode = WrapMode.Loop;

	public bool Empty
	{
		get
		{
			return name == null || name.Length == 0 || frames == null || frames.Length == 0;
		}
	}
}

public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		if (clips == null || string.IsNullOrEmpty(name))
		{
			return null;
		}
		for (int i = 0; i < clips.Length; i++)
		{
			if (clips[i] != null && clips[i].name == name)
			{
				return clips[i];
			}
		}
		return null;
	}

	public tk2dSpriteAnimationClip GetClipById(int id)
	{
		if (clips == null || id < 0 || id >= clips.Length || clips[id] == null || clips[id].Empty)
		{
			return null;
		}
		return clips[id];
	}
}
