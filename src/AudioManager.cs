/*
 * Plays the page's clip when a level loads: level 2 plays pageClips[1], and a level beyond the
 * array plays nothing.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

    // One clip a page, Page1's first.
    public AudioClip[] pageClips;

    public void OnLevelWasLoaded (int level) {
        if (level <= pageClips.Length) {
            AudioSource source = GetComponent<AudioSource> ();
            source.clip = pageClips[level - 1];
            source.Play ();
        }
    }
}
