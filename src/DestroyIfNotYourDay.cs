/*
 * Removes its object at Start unless the current gameplay day equals dayEnabled.
 */
using UnityEngine;

public class DestroyIfNotYourDay : MonoBehaviour
{
    [SerializeField]
    private int dayEnabled;
    private void Start()
    {
        if(GameplayManager.Instance.day != dayEnabled)
        {
            Destroy(gameObject);
        }
    }
}
