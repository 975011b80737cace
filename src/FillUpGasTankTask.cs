/*
 * A one-step task completed by the first UpdateQUest call, with a fixed description, so this class
 * raises only OnTaskCompleted.
 */
using System;

public class FillUpGasTankTask : Task
{
    public override event Action OnDescriptionUpdateEvent;
    public override event Action<Task> OnTaskCompleted;

    public FillUpGasTankTask()
    {
        max = 1;
        currPeogres = 0;
    }
    public override string GetDescription()
    {
        return $"Fill the tank with fuel";
    }

    public override void UpdateQUest()
    {
        OnTaskCompleted?.Invoke(this);
    }
}
