/*
 * Makes a Light flicker only on the configured day, toggling between zero and its starting
 * intensity after random intervals of 0.01 to 0.5 seconds.
 */
using UnityEngine;

public class BlinkinkLight : MonoBehaviour
{
    [SerializeField]
    private int day;
    private Light light;
    private float maxIntensity;
    private float currTime;
    private bool on = true;
    // Start is called before the first frame update
    void Start()
    {
        light = GetComponent<Light>();
        // Captured once, so the on state restores whatever intensity the light had at start.
        maxIntensity = light.intensity;
        currTime = UnityEngine.Random.Range(0.01f, .5f);
    }

    // Update is called once per frame
    void Update()
    {
        if(GameplayManager.Instance.day == day)
        {
            currTime -= Time.deltaTime;
            if (currTime < 0)
            {
                light.intensity = on ? 0 : maxIntensity;
                on = !on;
                currTime = UnityEngine.Random.Range(0.01f, 0.5f);
            }
        }
    }
}
