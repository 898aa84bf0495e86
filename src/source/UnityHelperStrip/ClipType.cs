/*
 * Names three sources an audio clip can come from: a direct clip, the sound manager, or a group.
 */
namespace pridaza
{
    public enum ClipType
    {
        AudioClip,
        ClipFromSoundManager,
        ClipFromGroup
    }
}
