// Stand-in for 2D Toolkit (see README.md): the animator plays its library's clips as time passes, sets the sibling sprite to each frame's sprite name, and draws nothing.
using System;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	[SerializeField]
	private tk2dSpriteAnimation library;
	[SerializeField]
	private int defaultClipId = 0;

	// Called when a clip that does not loop reaches its end (a delegate: Instantiate does not copy it, like Unity).
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	// Play state is not serialized in tk2d either: a clone starts stopped.
	private tk2dSpriteAnimationClip currentClip = null;
	private float clipTime = 0.0f; // in frames
	private float clipFps = -1.0f;
	private int previousFrame = -1;
	private bool playing = false;
	private bool paused = false;
	private tk2dBaseSprite sprite = null;

	public tk2dSpriteAnimation Library
	{
		get
		{
			return library;
		}
		set
		{
			library = value;
		}
	}

	public int DefaultClipId
	{
		get
		{
			return defaultClipId;
		}
		set
		{
			defaultClipId = value;
		}
	}

	public tk2dSpriteAnimationClip DefaultClip
	{
		get
		{
			return library != null ? library.GetClipById(defaultClipId) : null;
		}
	}

	public tk2dBaseSprite Sprite
	{
		get
		{
			if (sprite == null)
			{
				sprite = GetComponent<tk2dBaseSprite>();
			}
			return sprite;
		}
	}

	public tk2dSpriteAnimationClip CurrentClip
	{
		get
		{
			return currentClip;
		}
	}

	public bool Playing
	{
		get
		{
			return playing;
		}
	}

	public bool Paused
	{
		get
		{
			return paused;
		}
		set
		{
			paused = value;
		}
	}

	// Time into the current clip, in seconds at the fps it is playing at.
	public float ClipTimeSeconds
	{
		get
		{
			if (currentClip == null)
			{
				return 0.0f;
			}
			return clipFps > 0.0f ? clipTime / clipFps : clipTime / currentClip.fps;
		}
	}

	public float ClipFps
	{
		get
		{
			return clipFps;
		}
		set
		{
			if (currentClip != null)
			{
				clipFps = value > 0.0f ? value : currentClip.fps;
			}
		}
	}

	// As in tk2d, a Once clip that has ended reports frames.Length (one past its last frame).
	public int CurrentFrame
	{
		get
		{
			if (currentClip == null || currentClip.frames == null || currentClip.frames.Length == 0)
			{
				return 0;
			}
			if (currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once)
			{
				return Mathf.Min((int)clipTime, currentClip.frames.Length);
			}
			return FrameAt(currentClip, clipTime);
		}
	}

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		return library != null ? library.GetClipByName(name) : null;
	}

	public bool IsPlaying(string name)
	{
		return playing && currentClip != null && currentClip.name == name;
	}

	public bool IsPlaying(tk2dSpriteAnimationClip clip)
	{
		return playing && currentClip != null && currentClip == clip;
	}

	// Plays the current clip, or the default clip if there is none.
	public void Play()
	{
		if (currentClip == null)
		{
			currentClip = DefaultClip;
		}
		Play(currentClip);
	}

	public void Play(string name)
	{
		tk2dSpriteAnimationClip clip = GetClipByName(name);
		if (clip == null)
		{
			ClipNameError(name);
			return;
		}
		Play(clip);
	}

	// Playing the clip that is already playing, from time 0, does not restart it (as in tk2d).
	public void Play(tk2dSpriteAnimationClip clip)
	{
		Play(clip, 0.0f, 0.0f);
	}

	public void PlayFrom(float clipStartTime)
	{
		if (currentClip == null)
		{
			currentClip = DefaultClip;
		}
		PlayFrom(currentClip, clipStartTime);
	}

	// clipStartTime is optional: two of the game's scripts call PlayFrom(name).
	public void PlayFrom(string name, float clipStartTime = 0.0f)
	{
		tk2dSpriteAnimationClip clip = GetClipByName(name);
		if (clip == null)
		{
			ClipNameError(name);
			return;
		}
		PlayFrom(clip, clipStartTime);
	}

	public void PlayFrom(tk2dSpriteAnimationClip clip, float clipStartTime)
	{
		Play(clip, clipStartTime, 0.0f);
	}

	public void PlayFromFrame(int frame)
	{
		if (currentClip == null)
		{
			currentClip = DefaultClip;
		}
		PlayFromFrame(currentClip, frame);
	}

	public void PlayFromFrame(string name, int frame)
	{
		tk2dSpriteAnimationClip clip = GetClipByName(name);
		if (clip == null)
		{
			ClipNameError(name);
			return;
		}
		PlayFromFrame(clip, frame);
	}

	// As in tk2d, playing from a frame always restarts the clip there, even if it is already playing.
	public void PlayFromFrame(tk2dSpriteAnimationClip clip, int frame)
	{
		if (clip == null)
		{
			Play(null, 0.0f, 0.0f);
			return;
		}
		Play(clip, (frame + 0.001f) / clip.fps, 0.0f);
	}

	// clipStartTime is in seconds; overrideFps > 0 replaces the clip's fps.
	public void Play(tk2dSpriteAnimationClip clip, float clipStartTime, float overrideFps)
	{
		if (clip == null)
		{
			Debug.LogError("Calling clip.Play() with a null clip");
			playing = false;
			OnAnimationCompleted();
			return;
		}
		float fps = overrideFps > 0.0f ? overrideFps : clip.fps;
		if (clipStartTime == 0.0f && IsPlaying(clip))
		{
			clipFps = fps;
			return;
		}
		currentClip = clip;
		clipFps = fps;
		playing = true;
		if (clip.frames == null || clip.frames.Length == 0)
		{
			// Nothing to show.
			clipTime = 0.0f;
			previousFrame = -1;
			playing = false;
			return;
		}
		if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Single)
		{
			// Shows the first frame and stops, as in tk2d (no AnimationCompleted).
			WarpClipToLocalTime(clip, 0.0f);
			playing = false;
		}
		else if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.RandomFrame || clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.RandomLoop)
		{
			WarpClipToLocalTime(clip, UnityEngine.Random.Range(0, clip.frames.Length));
			if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.RandomFrame)
			{
				previousFrame = -1;
				playing = false;
			}
		}
		else
		{
			// A Once clip started past its end shows its last frame and completes on the next update.
			WarpClipToLocalTime(clip, Mathf.Max(0.0f, clipStartTime * clipFps));
		}
	}

	public void Stop()
	{
		playing = false;
	}

	// Stops and shows the first frame of the current clip.
	public void StopAndResetFrame()
	{
		if (currentClip != null && currentClip.frames != null && currentClip.frames.Length > 0)
		{
			WarpClipToLocalTime(currentClip, 0.0f);
		}
		Stop();
	}

	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}

	// Shows a frame of the current (or default) clip without changing whether it plays.
	public void SetFrame(int currFrame)
	{
		if (currentClip == null)
		{
			currentClip = DefaultClip;
		}
		if (currentClip != null && currentClip.frames != null && currentClip.frames.Length > 0)
		{
			int frame = Mathf.Abs(currFrame) % currentClip.frames.Length;
			if (clipFps <= 0.0f)
			{
				clipFps = currentClip.fps;
			}
			WarpClipToLocalTime(currentClip, frame);
		}
	}

	// tk2d advances its animators in LateUpdate.
	void LateUpdate()
	{
		UpdateAnimation(Time.deltaTime);
	}

	void UpdateAnimation(float deltaTime)
	{
		if (!playing || paused || currentClip == null)
		{
			return;
		}
		int count = currentClip.frames == null ? 0 : currentClip.frames.Length;
		if (count == 0)
		{
			playing = false;
			return;
		}
		clipTime += deltaTime * clipFps;
		if (currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && (int)clipTime >= count)
		{
			SetFrameInternal(count - 1);
			// Stopped before the event, which may start another clip.
			playing = false;
			OnAnimationCompleted();
			return;
		}
		SetFrameInternal(FrameAt(currentClip, clipTime));
	}

	// The frame shown at a time (in frames) for the clip's wrap mode.
	static int FrameAt(tk2dSpriteAnimationClip clip, float time)
	{
		int count = clip.frames.Length;
		int frame = (int)time;
		if (frame < 0)
		{
			frame = 0;
		}
		switch (clip.wrapMode)
		{
			case tk2dSpriteAnimationClip.WrapMode.Once:
				return Mathf.Min(frame, count - 1);
			case tk2dSpriteAnimationClip.WrapMode.Single:
				return 0;
			case tk2dSpriteAnimationClip.WrapMode.LoopSection:
			{
				int loopStart = Mathf.Clamp(clip.loopStart, 0, count - 1);
				if (frame < loopStart)
				{
					return frame;
				}
				return loopStart + (frame - loopStart) % (count - loopStart);
			}
			case tk2dSpriteAnimationClip.WrapMode.PingPong:
			{
				if (count < 2)
				{
					return 0;
				}
				frame = frame % (2 * count - 2);
				if (frame >= count)
				{
					frame = 2 * count - 2 - frame;
				}
				return frame;
			}
			default:
				// Loop, RandomLoop, and RandomFrame (which stays on the frame it drew).
				return frame % count;
		}
	}

	void WarpClipToLocalTime(tk2dSpriteAnimationClip clip, float time)
	{
		clipTime = time;
		int frame = FrameAt(clip, time);
		ShowFrame(clip.frames[frame]);
		previousFrame = frame;
	}

	void SetFrameInternal(int frame)
	{
		if (previousFrame != frame)
		{
			ShowFrame(currentClip.frames[frame]);
			previousFrame = frame;
		}
	}

	void ShowFrame(tk2dSpriteAnimationFrame frame)
	{
		tk2dBaseSprite target = Sprite;
		if (target == null || frame == null)
		{
			return;
		}
		target.SetSprite(frame.spriteCollection != null ? frame.spriteCollection : target.Collection, frame.spriteName);
	}

	void OnAnimationCompleted()
	{
		previousFrame = -1;
		if (AnimationCompleted != null)
		{
			AnimationCompleted(this, currentClip);
		}
	}

	void ClipNameError(string name)
	{
		Debug.LogError("Unable to find clip named '" + name + "' in library");
	}
}
