/*
 * Base for player tasks: a progress counter and maximum, completion and description-change events,
 * a step method and a description.
 */
using System;

[Serializable]
public abstract class Task 
{
    public int currPeogres { get; protected set; }
    protected int max;

    public abstract event Action OnDescriptionUpdateEvent;
    public abstract event Action<Task> OnTaskCompleted;
    public abstract void UpdateQUest();
    public abstract string GetDescription();

}
