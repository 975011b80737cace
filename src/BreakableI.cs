/*
 * Tags its object "Breacable" so MonsterManager can find it, and starts disabled.
 */
using UnityEngine;

public class BreakableI : MonoBehaviour
{
    private void Awake()
    {
        gameObject.tag = "Breacable";
        enabled = false;
    }

}
