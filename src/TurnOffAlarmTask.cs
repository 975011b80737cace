/*
 * Single-step optional task asking to turn off the alarm; one UpdateQUest call reports completion.
 */
using System;
using UnityEngine;

public class TurnOffAlarmTask : Task
{
    public override event Action OnDescriptionUpdateEvent;
    public override event Action<Task> OnTaskCompleted;

    public override string GetDescription()
    {
        return "Turn off alarm (optional)";
    }

    public override void UpdateQUest()
    {
        OnTaskCompleted?.Invoke(this);
    }
}
