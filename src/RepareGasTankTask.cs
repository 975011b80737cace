/*
 * Single-step task: any UpdateQUest call completes it immediately.
 */
using UnityEngine;

public class RepareGasTankTask : Task
{
    public override event System.Action OnDescriptionUpdateEvent;
    public override event System.Action<Task> OnTaskCompleted;

    public override string GetDescription()
    {
        return "Repare Gas tank";
    }

    public override void UpdateQUest()
    {
        OnTaskCompleted?.Invoke(this);
    }
}
