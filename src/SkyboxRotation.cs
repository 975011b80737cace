/*
 * Copies the skybox material so that setting its rotation to elapsed seconds each frame leaves the
 * shared asset unchanged.
 */
using UnityEngine;

public class SkyboxRotation : MonoBehaviour
{
    private void Start()
    {
        RenderSettings.skybox = Instantiate(RenderSettings.skybox);
    }
    void Update()
    {
        RenderSettings.skybox.SetFloat("_Rotation", Time.time * 1);
    }
}
