/*
 * Lets the fading text destroy its own object once SelfDestroy is called.
 */
using UnityEngine;

public class FadingOutText : MonoBehaviour
{
    public void SelfDestroy()
    {
        Destroy(gameObject);
    }
}
