/*
 * A trigger around the cockpit: entering it switches the player's music to the cockpit list, and
 * leaving it switches back. Any collider sets it off, and the isInCockpit checks prevent a
 * repeated switch in the same direction.
 */
using UnityEngine;

public class MusicSwitcher : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        var musicPlayer = GameplayManager.Instance.Player.GetComponentInChildren<BackgroundMusicPLayer>();
        if(musicPlayer != null && !musicPlayer.isInCockpit)
        {
            musicPlayer.Switch = true;
        }
        
    }

    private void OnTriggerExit(Collider other)
    {
        var musicPlayer = GameplayManager.Instance.Player.GetComponentInChildren<BackgroundMusicPLayer>();
        if(musicPlayer != null && musicPlayer.isInCockpit)
        {
            musicPlayer.Switch = true;
        }
    }
}
