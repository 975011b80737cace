/*
 * Plain data passed to monsters: the object that made a noise and how far it carries.
 */
using UnityEngine;
public class Sound
{
    public GameObject source;
    public float range;

    public Sound(GameObject source, float range)
    {
        this.source = source;
        this.range = range;
    }
}
