/*
 * Progress-counting task that completes on its second UpdateQUest call, raising OnTaskCompleted
 * once.
 */
using UnityEngine;

public class PiskupTaserAndReparerTask : Task
{
    public override event System.Action OnDescriptionUpdateEvent;
    public override event System.Action<Task> OnTaskCompleted;

    public PiskupTaserAndReparerTask()
    {
        max = 2;
        currPeogres = 0;
    }
    public override string GetDescription()
    {
        return "Take taser and reparer from cockpit";
    }

    public override void UpdateQUest()
    {
        currPeogres++;
        // Equality rather than >= means the event fires only on the exact second call.
        if(currPeogres == max)
            OnTaskCompleted?.Invoke(this);
    }
}
