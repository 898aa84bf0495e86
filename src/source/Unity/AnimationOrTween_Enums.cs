/*
 * Declares further enumerations: tween direction and enable/disable conditions, iOS picker,
 * dialog, purchase and media-player states, ad placement, sound ducking, tile flags and
 * audio-source actions.
 */
using System;
using UnityEngine;
using AnimationOrTween;



#region (A)
namespace AnimationOrTween{

/// <summary>
/// Explicit values carry the direction as a sign: Reverse = -1, Toggle = 0, Forward = 1.
/// DisableCondition gives its reverse and forward ends the same signs.
/// </summary>
public enum Direction 
{ 
    Reverse = -1, 
    Toggle = 0, 
    Forward = 1, 
}

public enum DisableCondition 
{ 
  DisableAfterReverse = -1, 
  DoNotDisable = 0, 
  DisableAfterForward = 1, 
} 

public enum EnableCondition 
{
  DoNothing = 0,
  EnableThenPlay = 1,
  IgnoreDisabledState = 2,
}
}
#endregion



#region (I)



public enum IOSDateTimePickerMode {
	Time = 1, 
	Date = 2, 
	DateAndTime = 3, 
	CountdownTimer = 4}
;
public enum IOSDialogResult {
	YES, 
	NO, 
	RATED, 
	REMIND, 
	DECLINED}
;
public enum IOSGalleryLoadImageFormat {
	PNG, 
	JPEG}
;




public enum InAppPurchaseState {
	Purchased, 
	Failed, 
	Deferred, 
	Restored}
;


public enum MP_MusicPlaybackState {
	Stopped, 
	Playing, 
	Paused, 
	MPMInterrupted, 
	SeekingForward, 
	SeekingBackward}
;
public enum MP_MusicRepeatMode {
	Default, 
	None, 
	One, 
	All}
;
public enum MP_MusicShuffleMode {
	Default, 
	Off, 
	Songs, 
	Albums}
;



public enum iAdGravity {
	TOP, 
	BOTTOM}
;


#endregion


#region (S)


public enum SoundDuckingSetting {
	DoNotDuck, 
	OnlyDuckSFX, 
	OnlyDuckMusic, 
	DuckAll}
;


public enum SoundPocketType {
	Additive, 
	Subtractive}
;


#endregion


#region (T)
/// <summary>
/// The flags use bits 24 to 26, leaving the low 24 bits free. They combine by OR, for example FlipX
/// | Rot90 = 0x05000000.
/// </summary>
[Flags]
public enum tk2dTileFlags
{
    None = 0,
    FlipX = 1 << 24,
    FlipY = 1 << 25,
    Rot90 = 1 << 26,
}
#endregion


namespace pridaza{
public enum AudioSourceAction {
	None, 
	Play, 
	PlayLoop, 
	PlayCapped, 
	Stop}
;
}
