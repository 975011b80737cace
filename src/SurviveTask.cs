/*
 * Single-step task asking the player to repair all damage and survive; one UpdateQUest call
 * reports completion.
 */
using System;

public class SurviveTask : Task
{
    public override event Action OnDescriptionUpdateEvent;
    public override event Action<Task> OnTaskCompleted;

    public override string GetDescription()
    {
        return "Repare all damages and survive etc 2 min";
    }

    public override void UpdateQUest()
    {
        OnTaskCompleted?.Invoke(this);
    }
}
