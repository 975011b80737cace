/*
 * Reparer tool, used both as a world pickup and as the equipped item. Interact grants the reparer
 * and advances the pickup task. While equipped, Use sets a flag that Update consumes by raycasting
 * from the main camera for an IReparer target; a positive hold time starts Player's progress
 * coroutine on this component. Looking away or calling UseCancel stops it and hides the bar.
 */
using UnityEngine;

public class Reparer : MonoBehaviour, IItem, IInteractable
{
    public ItemType itemType { get; private set; } = ItemType.Reparer;

    private Coroutine interactionCoroutine;
    private bool usingg = false;
    private Collider lastHoldingInteractable;
    public float Interact(GameObject instignator, bool finishedHolding = false)
    {
        if (instignator.TryGetComponent<Player>(out Player player))
        {
            // Ownership is granted before the task check, so without a pickup task the player
            // still gets the tool and the object stays in the scene.
            player.GiveReparer();
            Task task = player.Tasks.Find(t => t is PiskupTaserAndReparerTask);
            if(task == null)
            {
                return -1;
            }

            task.UpdateQUest();
            Destroy(this.gameObject);
        }
        return 0;
        
    }

    public void Use()
    {
        usingg = true;
    }

    private void Start()
    {
    }

    private void Update()
    {
        RaycastHit hit;
        // Uses the player's interaction distance so both interaction paths reach equally far.
        if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, GameplayManager.Instance.Player.GetInteractionDistance(),
                ~0, QueryTriggerInteraction.Collide))
        {
            if (lastHoldingInteractable != hit.collider)
            {
                if (interactionCoroutine != null)
                {
                    StopCoroutine(interactionCoroutine);
                    interactionCoroutine = null;
                    lastHoldingInteractable = null;
                    GameplayManager.Instance.Player.HideTaskProgressBar();
                }

            }

            if (usingg)
            {
                Debug.Log("Raycast reparer");
                Debug.DrawLine(Camera.main.transform.position, Camera.main.transform.forward *
                    GameplayManager.Instance.Player.GetInteractionDistance() + Camera.main.transform.position, Color.red, 5);
                

                // Only targets that are both IReparer and IInteractable are worked; the flag is
                // cleared after one attempt and stays set otherwise.
                if (hit.collider.TryGetComponent<IReparer>(out IReparer reparer))
                {
                    IInteractable interactable = reparer as IInteractable;
                    if (interactable != null)
                    {
                        float time = interactable.Interact(GameplayManager.Instance.Player.gameObject);
                        Debug.Log(time);
                        if (time > 0)
                        {
                            // Runs Player's coroutine on this component, so its lifetime is tied
                            // to this object.
                            interactionCoroutine = StartCoroutine(GameplayManager.Instance.Player.InteractionCorutine(interactable, time));
                            lastHoldingInteractable = hit.collider;
                        }
                        usingg = false;
                        return;
                    }

                }
            }
                
        }
        else if (interactionCoroutine != null)
        {
            StopCoroutine(interactionCoroutine);
            interactionCoroutine = null;

            GameplayManager.Instance.Player.HideTaskProgressBar();
            lastHoldingInteractable = null;
        }
    }

    /// <summary>
    /// Clears the flag and cancels any running hold along with its bar.
    /// </summary>
    public void UseCancel()
    {
        usingg = false;
        if(interactionCoroutine != null)
        {
            Debug.Log("canceling usage");
            StopCoroutine(interactionCoroutine);
            interactionCoroutine = null;

            GameplayManager.Instance.Player.HideTaskProgressBar();
            lastHoldingInteractable = null;
        }
    }
}
