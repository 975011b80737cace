/*
 * Alarm panel: interacting asks the gameplay manager to stop the alarm, then shows either the
 * alarm object or the ok object, and Start applies the same display from the first frame.
 */
using UnityEngine;

public class TurnOffAlarm : MonoBehaviour, IInteractable
{
    [SerializeField]
    private GameObject alarm;
    [SerializeField]
    private GameObject ok;
    public float Interact(GameObject instignator, bool finishedHolding = false)
    {
        GameplayManager.Instance.StopAlarm();
        // Checked after StopAlarm so the display reflects whether the alarm is still on.
        if (GameplayManager.Instance.IsAlarm)
        {
            alarm.SetActive(true);
            ok.SetActive(false);
        }
        else
        {
            alarm.SetActive(false);
            ok.SetActive(true);
        }
        return 0;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (GameplayManager.Instance.IsAlarm)
        {
            alarm.SetActive(true);
            ok.SetActive(false);
        }
        else
        {
            alarm.SetActive(false);
            ok.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
