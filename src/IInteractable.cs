using UnityEngine;

public interface IInteractable
{
    /// <summary>
    /// Use this function to make interaction
    /// </summary>
    /// <param name="instignator"></param>
    /// <param name="finishedHolding"></param>
    /// <returns>Return duration of interaction</returns>
    public float Interact(GameObject instignator, bool finishedHolding = false);
}
