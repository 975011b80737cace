/*
 * Counts cleaned puddles up to max and refreshes the description on each call.
 */
using System;
using UnityEngine;

public class CleanBloodTask : Task
{
    public override event Action OnDescriptionUpdateEvent;
    public override event Action<Task> OnTaskCompleted;

    public CleanBloodTask(int max)
    {
        currPeogres = 0;
        this.max = max;
    }
    public override string GetDescription()
    {
        return $"Cleaned blod puddles: {currPeogres}/{max}";
    }

    public override void UpdateQUest()
    {
        currPeogres++;
        OnDescriptionUpdateEvent?.Invoke();
        // With max 5, as on day 0, the fifth call raises OnTaskCompleted.
        if (currPeogres >= max)
        {
            OnTaskCompleted?.Invoke(this);
        }
    }
}
