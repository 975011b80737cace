/*
 * Sprinkler switch driving the watering task. The first interaction starts a countdown from
 * startTime, shows the timer, broadcasts a sound to monsters and advances the task; FixedUpdate
 * counts down and formats minutes and seconds until reaching zero sets finished. Interacting again
 * before then spawns a fading message and returns -1, and afterwards advances the task again.
 */
using TMPro;
using UnityEngine;

public class WateringSwitch : MonoBehaviour, IInteractable
{
    bool isTurnedOn;
    [SerializeField]
    private int startTime = 60;
    [SerializeField]
    TMP_Text timerText;
    [SerializeField]
    GameObject fadingText;
    [SerializeField]
    Transform informationTextParent;
    float currTime;
    bool finished;
    public float Interact(GameObject instignator, bool finishedHolding = false)
    {
        if (instignator.TryGetComponent<Player>(out Player player))
        {
            Task task = player.Tasks.Find((t) => t is WateringPlantsTask);
            if (task == null)
                return -1;
            if (isTurnedOn == false)
            {
                currTime = startTime;
                isTurnedOn = true;
                player.SpawnPlayerInformation("New task acquired", false);
                timerText.text = "1:00";
                timerText.gameObject.SetActive(true);
                MonsterManager.Instance.BrodcastSoundToMonsters(new Sound(gameObject, 50));
            }    
            else
            {
                if (finished == false)
                {
                    var g = Instantiate(fadingText, informationTextParent);
                    g.transform.localPosition = Vector3.zero;
                    g.GetComponent<TMP_Text>().alignment = TextAlignmentOptions.Center;
                    g.GetComponent<TMP_Text>().text = "Please wait, the plants haven’t been watered enough.";
                    return -1;
                }
            }

            task.UpdateQUest();
        }
        // Returns -2 after a task step, or when the instigator has no Player.
        return -2;
    }

    // Start is called before the first frame update
    void Start()
    {
        timerText.gameObject.SetActive(false);
    }

    void FixedUpdate()
    {
        if (isTurnedOn)
        {
            currTime -= Time.fixedDeltaTime;
            // Once time reaches zero, finished stays true and the timer freezes at 0:00 while
            // currTime keeps dropping.
            if (currTime <= 0)
            {
                finished = true;
                timerText.text = "0:00";
            }
            if (finished == false)
            {
                int minutes = Mathf.FloorToInt(currTime / 60);
                // Example: 75.4 seconds left gives 1 minute and 15 seconds, shown as 1:15; seconds
                // pad to two digits.
                int seconds = Mathf.FloorToInt(currTime % 60);
                timerText.text = string.Format("{0}:{1}", minutes, seconds.ToString("00"));
            }
        }
    }
}
