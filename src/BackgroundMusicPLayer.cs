/*
 * Plays a random cockpit or outside track, then waits a random pause between pauseMin and pauseMax
 * before playing the next one. Setting Switch fades the current track out, flips isInCockpit and
 * starts a pause, so the next track comes from the other list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BackgroundMusicPLayer : MonoBehaviour
{
    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private List<AudioClip> cockpitMusic = new List<AudioClip>();
    [SerializeField]
    private List<AudioClip> outsideMusic = new List<AudioClip>();
    [field: SerializeField]
    public bool isInCockpit { get; private set; }
    /// <summary>
    /// Seconds left in the current pause; it only counts down while runningPause is set.
    /// </summary>
    [SerializeField]
    private float currTime;
    private bool runningPause;
    [SerializeField]
    private float pauseMax = 180f;
    [SerializeField]
    private float pauseMin = 60f;
    [SerializeField]
    private float switchVolumeMultipleyer = 0.1f;
    public bool Switch = false;
    private void Update()
    {
        if (Switch)
        {
            // Starting from volume 1, a multiplier of 0.1 takes ten seconds to reach zero.
            audioSource.volume -= Time.deltaTime * switchVolumeMultipleyer; 
            if(audioSource.volume <= 0)
            {
                audioSource.Stop();
                audioSource.volume = 100f;
                runningPause = true;
                currTime = Random.Range(pauseMin, pauseMax);
                Switch = false;
                isInCockpit = !isInCockpit;
            }
        }
        if (runningPause)
        {
            currTime -= Time.deltaTime;
            if(currTime <= 0)
            {
                AudioClip clip;
                if(isInCockpit)
                {
                    clip = cockpitMusic[Random.Range(0, cockpitMusic.Count)];
                }
                else
                {
                    clip = outsideMusic[Random.Range(0, outsideMusic.Count)];
                }
                audioSource.clip = clip;
                audioSource.Play();
                runningPause = false;
            }
        }
        // Catches a track that ended on its own and schedules the next pause, so playback keeps
        // cycling.
        if(!audioSource.isPlaying && !runningPause)
        {
            runningPause = true;
            currTime = Random.Range(pauseMin, pauseMax);
        }
    }
}
