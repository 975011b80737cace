/*
 * A single-step task: an UpdateQUest call completes it at once, and its description never changes,
 * so this class raises no OnDescriptionUpdateEvent.
 */
using System;
using UnityEngine;

public class ChangeAirFilterTask : Task
{
    public override event Action OnDescriptionUpdateEvent;
    public override event Action<Task> OnTaskCompleted;

    public ChangeAirFilterTask()
    {
        max = 1;
        currPeogres = 0;
    }
    public override string GetDescription()
    {
        return $"Change the filter in the air purifier";
    }

    public override void UpdateQUest()
    {
        OnTaskCompleted?.Invoke(this);
    }
}
