/*
 * Single-step task with a fixed electricity-repair description; one UpdateQUest call reports
 * completion to subscribers.
 */
using System;

namespace Assets.Scripts
{
    public class RepareElectricityTask : Task
    {
        public override event Action OnDescriptionUpdateEvent;
        public override event Action<Task> OnTaskCompleted;

        public override string GetDescription()
        {
            return "Repare electricity";
        }

        public override void UpdateQUest()
        {
            OnTaskCompleted?.Invoke(this);
        }
    }
}
