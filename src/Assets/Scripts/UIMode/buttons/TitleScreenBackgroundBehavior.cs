/*
 * Scrolls the title-screen grass and clouds by cycling three strips of each through fixed
 * horizontal slots with TweenPosition. Awake caches the starting x of strips 1 to 3 as slots 1 to
 * 3, adds slot 0 as the negated x of strip 2, seeds each tween, then starts the first step. Each
 * SetGrass or SetClouds call reads where every tween last ended, assigns that strip's next from/to
 * pair and replays it from the start. Only x changes; each strip keeps its own y and z. Grass and
 * clouds use separate slots and are stepped independently.
 */
using UnityEngine;

public class TitleScreenBackgroundBehavior : MonoBehaviour 
{
	Transform grass1;
	Transform grass2;
	Transform grass3;
	
	TweenPosition grass1Tween;
	TweenPosition grass2Tween;
	TweenPosition grass3Tween;
	
	/// <summary>
	/// Slot 0: the starting x of grass 2 negated, for example -800 when grass 2 starts at 800.
	/// </summary>
	float grass0Position;
	/// <summary>
	/// Slots 1 to 3 are the starting x of grass 1 to 3 and are not changed afterwards.
	/// </summary>
	float grass1Position;
	float grass2Position;
	float grass3Position;
	
	
	
	Transform clouds1;
	Transform clouds2;
	Transform clouds3;
	
	TweenPosition clouds1Tween;
	TweenPosition clouds2Tween;
	TweenPosition clouds3Tween;
	
	/// <summary>
	/// Same slot layout as the grass: clouds 0 is the negated start x of clouds 2, clouds 1 to 3
	/// the start x of each cloud strip.
	/// </summary>
	float clouds0Position;
	float clouds1Position;
	float clouds2Position;
	float clouds3Position;
	
	void Awake()
	{
		Transform trans = transform;
		grass1 = trans.Find("grass 1");
		grass2 = trans.Find("grass 2");
		grass3 = trans.Find("grass 3");
		
		grass1Tween = grass1.GetComponent<TweenPosition>();
		grass2Tween = grass2.GetComponent<TweenPosition>();
		grass3Tween = grass3.GetComponent<TweenPosition>();
		
		// With grass at 0, 800 and 1600 this gives slots -800, 0, 800 and 1600, so slot 0 sits as
		// far below slot 1 as slot 2 sits above it.
		grass0Position = -grass2.localPosition.x;
		grass1Position = grass1.localPosition.x;
		grass2Position = grass2.localPosition.x;
		grass3Position = grass3.localPosition.x;
		
		// These seeds matter only through each tween's to.x for the SetGrass call below: strip 1
		// ends at slot 0, strip 2 at slot 1 and strip 3 at slot 2.
		grass1Tween.from = new Vector3(grass1Position, grass1.localPosition.y, grass1.localPosition.z);
		grass1Tween.to = new Vector3(grass0Position, grass1.localPosition.y, grass1.localPosition.z);
		grass2Tween.from = new Vector3(grass2Position, grass2.localPosition.y, grass2.localPosition.z);
		grass2Tween.to = new Vector3(grass1Position, grass2.localPosition.y, grass2.localPosition.z);
		grass3Tween.from = new Vector3(grass3Position, grass3.localPosition.y, grass3.localPosition.z);
		grass3Tween.to = new Vector3(grass2Position, grass3.localPosition.y, grass3.localPosition.z);
		
		clouds1 = trans.Find("clouds 1");
		clouds2 = trans.Find("clouds 2");
		clouds3 = trans.Find("clouds 3");
		
		clouds1Tween = clouds1.GetComponent<TweenPosition>();
		clouds2Tween = clouds2.GetComponent<TweenPosition>();
		clouds3Tween = clouds3.GetComponent<TweenPosition>();
		
		clouds0Position = -clouds2.localPosition.x;
		clouds1Position = clouds1.localPosition.x;
		clouds2Position = clouds2.localPosition.x;
		clouds3Position = clouds3.localPosition.x;
		
		clouds1Tween.from = new Vector3(clouds1Position, clouds1.localPosition.y, clouds1.localPosition.z);
		clouds1Tween.to = new Vector3(clouds0Position, clouds1.localPosition.y, clouds1.localPosition.z);
		clouds2Tween.from = new Vector3(clouds2Position, clouds2.localPosition.y, clouds2.localPosition.z);
		clouds2Tween.to = new Vector3(clouds1Position, clouds2.localPosition.y, clouds2.localPosition.z);
		clouds3Tween.from = new Vector3(clouds3Position, clouds3.localPosition.y, clouds3.localPosition.z);
		clouds3Tween.to = new Vector3(clouds2Position, clouds3.localPosition.y, clouds3.localPosition.z);
		
		
		// Traced through SetGrass, the first step plays grass 1 from slot 3 to 2, grass 2 from
		// slot 1 to 0 and grass 3 from slot 2 to 1; the clouds step the same way.
		SetGrass();
		SetClouds();
	}
	
	/// <summary>
	/// Advances each grass strip one step by its tween's last to.x: a strip that ended at slot 2
	/// goes 2 to 1, one at slot 1 goes 1 to 0, and one at slot 0 wraps to 3 to 2, so every strip
	/// cycles 2, 1, 0 and restarts from 3. Any other to.x also restarts at 3 to 2. The checks use
	/// exact float equality, which matches because this class only assigns to.x from the slot
	/// fields; if two slots are equal, for example grass 2 starting at x 0 so slot 0 equals slot 2,
	/// the earlier branch wins.
	/// </summary>
	public void SetGrass()
	{
		if(grass1Tween.to.x == grass0Position)
		{
			grass1Tween.from = new Vector3(grass3Position, grass1.localPosition.y, grass1.localPosition.z);
			grass1Tween.to = new Vector3(grass2Position, grass1.localPosition.y, grass1.localPosition.z);
		}
		else if(grass1Tween.to.x == grass1Position)
		{
			grass1Tween.from = new Vector3(grass1Position, grass1.localPosition.y, grass1.localPosition.z);
			grass1Tween.to = new Vector3(grass0Position, grass1.localPosition.y, grass1.localPosition.z);
		}
		else if(grass1Tween.to.x == grass2Position)
		{
			grass1Tween.from = new Vector3(grass2Position, grass1.localPosition.y, grass1.localPosition.z);
			grass1Tween.to = new Vector3(grass1Position, grass1.localPosition.y, grass1.localPosition.z);
		}
		else
		{
			grass1Tween.from = new Vector3(grass3Position, grass1.localPosition.y, grass1.localPosition.z);
			grass1Tween.to = new Vector3(grass2Position, grass1.localPosition.y, grass1.localPosition.z);
		}
		// ResetToBeginning puts the tween back at its start before PlayForward, so the strip jumps
		// to from and replays even if the previous step had finished.
		grass1Tween.ResetToBeginning();
		grass1Tween.PlayForward();
		
		
		// Same step rule for grass 2; as long as the slot values differ, the three strips end on
		// three different slots after every call.
		if(grass2Tween.to.x == grass0Position)
		{
			grass2Tween.from = new Vector3(grass3Position, grass2.localPosition.y, grass2.localPosition.z);
			grass2Tween.to = new Vector3(grass2Position, grass2.localPosition.y, grass2.localPosition.z);
		}
		else if(grass2Tween.to.x == grass1Position)
		{
			grass2Tween.from = new Vector3(grass1Position, grass2.localPosition.y, grass2.localPosition.z);
			grass2Tween.to = new Vector3(grass0Position, grass2.localPosition.y, grass2.localPosition.z);
		}
		else if(grass2Tween.to.x == grass2Position)
		{
			grass2Tween.from = new Vector3(grass2Position, grass2.localPosition.y, grass2.localPosition.z);
			grass2Tween.to = new Vector3(grass1Position, grass2.localPosition.y, grass2.localPosition.z);
		}
		else
		{
			grass2Tween.from = new Vector3(grass3Position, grass2.localPosition.y, grass2.localPosition.z);
			grass2Tween.to = new Vector3(grass2Position, grass2.localPosition.y, grass2.localPosition.z);
		}
		grass2Tween.ResetToBeginning();
		grass2Tween.PlayForward();
		
		
		if(grass3Tween.to.x == grass0Position)
		{
			grass3Tween.from = new Vector3(grass3Position, grass3.localPosition.y, grass3.localPosition.z);
			grass3Tween.to = new Vector3(grass2Position, grass3.localPosition.y, grass3.localPosition.z);
		}
		else if(grass3Tween.to.x == grass1Position)
		{
			grass3Tween.from = new Vector3(grass1Position, grass3.localPosition.y, grass3.localPosition.z);
			grass3Tween.to = new Vector3(grass0Position, grass3.localPosition.y, grass3.localPosition.z);
		}
		else if(grass3Tween.to.x == grass2Position)
		{
			grass3Tween.from = new Vector3(grass2Position, grass3.localPosition.y, grass3.localPosition.z);
			grass3Tween.to = new Vector3(grass1Position, grass3.localPosition.y, grass3.localPosition.z);
		}
		else
		{
			grass3Tween.from = new Vector3(grass3Position, grass3.localPosition.y, grass3.localPosition.z);
			grass3Tween.to = new Vector3(grass2Position, grass3.localPosition.y, grass3.localPosition.z);
		}
		grass3Tween.ResetToBeginning();
		grass3Tween.PlayForward();
		
	}
	
	/// <summary>
	/// Same stepping as SetGrass, applied to the cloud strips and cloud slots; the two methods
	/// share no state, so grass and clouds can be stepped at different times.
	/// </summary>
	public void SetClouds()
	{
		if(clouds1Tween.to.x == clouds0Position)
		{
			clouds1Tween.from = new Vector3(clouds3Position, clouds1.localPosition.y, clouds1.localPosition.z);
			clouds1Tween.to = new Vector3(clouds2Position, clouds1.localPosition.y, clouds1.localPosition.z);
		}
		else if(clouds1Tween.to.x == clouds1Position)
		{
			clouds1Tween.from = new Vector3(clouds1Position, clouds1.localPosition.y, clouds1.localPosition.z);
			clouds1Tween.to = new Vector3(clouds0Position, clouds1.localPosition.y, clouds1.localPosition.z);
		}
		else if(clouds1Tween.to.x == clouds2Position)
		{
			clouds1Tween.from = new Vector3(clouds2Position, clouds1.localPosition.y, clouds1.localPosition.z);
			clouds1Tween.to = new Vector3(clouds1Position, clouds1.localPosition.y, clouds1.localPosition.z);
		}
		else
		{
			clouds1Tween.from = new Vector3(clouds3Position, clouds1.localPosition.y, clouds1.localPosition.z);
			clouds1Tween.to = new Vector3(clouds2Position, clouds1.localPosition.y, clouds1.localPosition.z);
		}
		// Reset before play so each call restarts the cloud tween at its new from position.
		clouds1Tween.ResetToBeginning();
		clouds1Tween.PlayForward();
		
		
		if(clouds2Tween.to.x == clouds0Position)
		{
			clouds2Tween.from = new Vector3(clouds3Position, clouds2.localPosition.y, clouds2.localPosition.z);
			clouds2Tween.to = new Vector3(clouds2Position, clouds2.localPosition.y, clouds2.localPosition.z);
		}
		else if(clouds2Tween.to.x == clouds1Position)
		{
			clouds2Tween.from = new Vector3(clouds1Position, clouds2.localPosition.y, clouds2.localPosition.z);
			clouds2Tween.to = new Vector3(clouds0Position, clouds2.localPosition.y, clouds2.localPosition.z);
		}
		else if(clouds2Tween.to.x == clouds2Position)
		{
			clouds2Tween.from = new Vector3(clouds2Position, clouds2.localPosition.y, clouds2.localPosition.z);
			clouds2Tween.to = new Vector3(clouds1Position, clouds2.localPosition.y, clouds2.localPosition.z);
		}
		else
		{
			clouds2Tween.from = new Vector3(clouds3Position, clouds2.localPosition.y, clouds2.localPosition.z);
			clouds2Tween.to = new Vector3(clouds2Position, clouds2.localPosition.y, clouds2.localPosition.z);
		}
		clouds2Tween.ResetToBeginning();
		clouds2Tween.PlayForward();
		
		
		if(clouds3Tween.to.x == clouds0Position)
		{
			clouds3Tween.from = new Vector3(clouds3Position, clouds3.localPosition.y, clouds3.localPosition.z);
			clouds3Tween.to = new Vector3(clouds2Position, clouds3.localPosition.y, clouds3.localPosition.z);
		}
		else if(clouds3Tween.to.x == clouds1Position)
		{
			clouds3Tween.from = new Vector3(clouds1Position, clouds3.localPosition.y, clouds3.localPosition.z);
			clouds3Tween.to = new Vector3(clouds0Position, clouds3.localPosition.y, clouds3.localPosition.z);
		}
		else if(clouds3Tween.to.x == clouds2Position)
		{
			clouds3Tween.from = new Vector3(clouds2Position, clouds3.localPosition.y, clouds3.localPosition.z);
			clouds3Tween.to = new Vector3(clouds1Position, clouds3.localPosition.y, clouds3.localPosition.z);
		}
		else
		{
			clouds3Tween.from = new Vector3(clouds3Position, clouds3.localPosition.y, clouds3.localPosition.z);
			clouds3Tween.to = new Vector3(clouds2Position, clouds3.localPosition.y, clouds3.localPosition.z);
		}
		clouds3Tween.ResetToBeginning();
		clouds3Tween.PlayForward();
	}
}
