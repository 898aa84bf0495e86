/*
 * Sends the pix to the player to slow them. This only happens if the player is not
 * whimsy-transformed, the pix has not been punched this phase, and lives remain. It configures the
 * pix's move-and-attach behaviour and waits for its arrival event, which lowers the player's speed
 * factor and plays the slow-down sequence. After timeToWaitAfterSending the component disables
 * itself, and a pix still moving at that point is sent back to Lulu.
 */
using UnityEngine;

public class LuluSlowBlitzBehavior : MonoBehaviour{

    public float timeToArrive;
    public Vector3 pixPositionOnArrival;

    public float timeToWaitAfterSending;

    private Transform player;
    private PlayerMovementBehavior playerMovement;
    private WhimsyTransformBehavior playerWhimsy;
    private MoveToObjectAndAttachAsChildBehavior pixMovement;
    private RunAlongTrackBehavior pixFollow;

    private float currentTime;

    private void Awake ()
    {
        player = ChampionManager.instance.playerTransform;
        playerMovement = player.GetComponent <PlayerMovementBehavior> ();
        playerWhimsy = player.GetComponent <WhimsyTransformBehavior > ();
    }

    private void OnEnable ()
    {
        if (!playerWhimsy.enabled && !PixAnimationController.instance.hasBeenPunchedThisPhase
             && HealthManager.instance.lives > 0){
            // The pix is looked up by name only once, and its components are cached for later
            // activations.
            if (pixMovement == null){
                Transform pix = GameObject.Find ("pix(Clone)").transform;
                pixMovement = pix.GetComponent <MoveToObjectAndAttachAsChildBehavior> ();
                pixFollow = pix.GetComponent <RunAlongTrackBehavior> ();
            }

            pixFollow.enabled = true;

            pixMovement.target = player;
            pixMovement.timeToArrive = timeToArrive;
            pixMovement.localPositionOnArrival = pixPositionOnArrival;
            // OnPixArrival removes this handler itself, so each send subscribes it anew.
            pixMovement.OnArrival += OnPixArrival;
            pixMovement.enabled = true;

            currentTime = 0f;

            BPRSoundManager.instance.PlaySound (Constants.instance.PIX_SLOWING_SOUND, 1f);
        } else {
            // When the conditions fail, the component disables itself before registering the
            // update. OnDisable then only unregisters, and it moves the pix only if the pix is
            // mid-move.
            enabled = false;
            return;
        }

        SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void OnDisable ()
    {
        SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);

        if (pixMovement != null && pixMovement.enabled && !PixAnimationController.instance.hasBeenPunchedThisPhase
             && LuluAnimationController.instance != null){
            LuluAnimationController.instance.MovePixToLulu ();
        }
    }

    private void SoftUpdate (GameObject dispatcher)
    {
        currentTime += Time.deltaTime;
        if (currentTime >= timeToWaitAfterSending && this != null){
            enabled = false;
        }
    }

    private void OnPixArrival ()
    {
        pixMovement.OnArrival -= OnPixArrival;

        pixFollow.enabled = false;

        // Later phases slow the player more: above phase 2 the player moves at 75% speed,
        // otherwise at 80%.
        playerMovement.speedFactor = (LuluBossManager.instance.currentPhase > 2) ? 0.75f : 0.8f;

        PlayerAnimationController.instance.PlayPixSlowDownSequence (true);
    }

}
