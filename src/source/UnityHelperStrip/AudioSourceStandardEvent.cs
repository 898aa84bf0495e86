/*
 * Lists Unity lifecycle, visibility, collision, trigger, mouse and particle callbacks, in 3D and
 * 2D forms, as selectable event kinds.
 */
namespace pridaza
{
    public enum AudioSourceStandardEvent
    {
        OnStart,
        OnVisible,
        OnInvisible,
        OnCollisionEnter,
        OnCollisionExit,
        OnTriggerEnter,
        OnTriggerExit,
        OnMouseEnter,
        OnMouseClick,
        OnEnable,
        OnDisable,
        OnCollisionEnter2D,
        OnCollisionExit2D,
        OnTriggerEnter2D,
        OnTriggerExit2D,
        OnParticleCollision,
    }
}
