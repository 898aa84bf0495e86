/*
 * Relays Yes and No clicks from the child button scripts to the subscribers of OnYesButton or
 * OnNoButton. A click with no subscriber does nothing.
 */
using UnityEngine;


public class ProgressWarningPopupButtonsBehavior : MonoBehaviour
{
	public delegate void EventHandler ();
	public event EventHandler OnYesButton;
	public event EventHandler OnNoButton;
	
	
	public ProgressWarningPopupButtonsBehavior ()
	{
	}
	
	
	public void YesButtonClicked ()
	{
		if (OnYesButton != null)
			OnYesButton ();
	}
	
	
	public void NoButtonClicked ()
	{
		if (OnNoButton != null)
			OnNoButton ();
	}
}
