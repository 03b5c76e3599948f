/*
 * Plays one of several assigned audio sources, chosen by index.
 */
using UnityEngine;

public class PlayAs : MonoBehaviour {
    public AudioSource[] audioSources;

    public void PlayAsByIndex(int index = 0)
    {
        if(audioSources != null && audioSources.Length > index)
        {
            audioSources[index].Play();
        }
    }

}
