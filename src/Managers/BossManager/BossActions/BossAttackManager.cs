using System;
using UnityEngine;
using Enums = Enums;

public abstract class BossAttackManager : MonoBehaviour
{
	public int maxHealth;
	[HideInInspector]
	public int currentHealth;
	
	public bool isBeingHit;
	
	[HideInInspector]
	public int currentPhase;
	[HideInInspector]
	public int numCyclesInPhase;
	
	// sets a new Action and runs it
	public abstract void SetNewAction();
	// will execute action until it is finished
	protected abstract void ExecuteAction();
	
	public abstract void TakeHit();
	
	/// <summary>
	/// This steps back one phase and then calls IncrementPhase, so phase 2 becomes 1 and then 2
	/// again, rebuilt by the override.
	/// </summary>
	public virtual void ResetPhase()
	{
		currentPhase--;
		IncrementPhase();
	}
	
	public abstract void IncrementPhase();
	
	public abstract void StopAttacks();
}
