/*
 * Plays the game's sounds: effects as one-shots on the effect source and the looping music on the
 * music source, both picked by index from the clip lists. The shared button-sound event plays the
 * button effect.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private static AudioManager instance;
    public static AudioManager Instance => instance;

    public AudioSource sfxSource;
    public AudioSource bgmSource;
    public AudioClip[] sfxClips;
    public AudioClip[] bgmClips;
    [SerializeField] int basicBtnSfxIndex = 0;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        EventManager.Instance.AddListener(EventType.Play_BasicBtnSfx, new EventData(gameObject, (poster) => PlaySfxByIndex(basicBtnSfxIndex)));
    }

    public void PlaySfxByIndex(int index)
    {
        sfxSource.PlayOneShot(sfxClips[index]);
    }

    public void PlayBgmByIndex(int index)
    {
        bgmSource.clip = bgmClips[index];
        bgmSource.loop = true;
        bgmSource.Play();
    }
}
