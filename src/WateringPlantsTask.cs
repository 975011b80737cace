/*
 * Two-step watering task: the first UpdateQUest changes the description to waiting and switching
 * off, and the second completes it.
 */
using System;

public class WateringPlantsTask : Task
{
    public override event Action OnDescriptionUpdateEvent;
    public override event Action<Task> OnTaskCompleted;
    string des = "Go and switch on the sprinkler system for the plants.";
    public WateringPlantsTask()
    {
        currPeogres = 0;
        max = 2;
    }
    public override string GetDescription()
    {
       return des;
    }

    public override void UpdateQUest()
    {
        currPeogres++;
        des = "Wait, then switch off the watering system";
        OnDescriptionUpdateEvent?.Invoke();
        // Fires once, on the second call; later calls pass max and never equal it.
        if (currPeogres == max)
        {
            OnTaskCompleted?.Invoke(this);
        }
    }
}
