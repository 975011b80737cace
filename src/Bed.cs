/*
 * Ends the day when the interacting player has no tasks left. Otherwise it shows a centred fading
 * message under informationTextParent saying the tasks must be finished first.
 */
using TMPro;
using UnityEngine;

public class Bed : MonoBehaviour, IInteractable
{
    [SerializeField]
    private GameObject fadingText;
    [SerializeField]
    private Transform informationTextParent;

    public float Interact(GameObject instignator, bool finishedHolding = false)
    {
        if(instignator.TryGetComponent<Player>(out Player p1))
        {
            if(p1.Tasks.Count == 0)
            {
                GameplayManager.Instance.NextDay();
            }
            else
            {
                // The copy is moved to the parent's origin and its TMP_Text is overwritten, so the
                // prefab's own position and text don't matter.
                GameObject fadingTextObj = Instantiate(fadingText, informationTextParent);
                fadingTextObj.transform.localPosition = Vector3.zero;
                fadingTextObj.GetComponent<TMP_Text>().alignment = TextAlignmentOptions.Center;
                fadingTextObj.GetComponent<TMP_Text>().text = "You cannot go to sleep, you need to finish your tasks";
            }
        }
        return 0f;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
