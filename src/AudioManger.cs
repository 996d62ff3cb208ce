/*
 * Keeps one audio object alive across scene loads, with three AudioSources created in Awake:
 * looping music, player sounds and environment sounds. Other scripts reach it through the static
 * current field. A later copy destroys itself, so the music started by the first instance is not
 * restarted.
 */
using UnityEngine;

public class AudioManger : MonoBehaviour
{


    public static AudioManger current;

    [Header("声音")]
    public AudioClip musicClip;

    [Header("玩家音效")]
    public AudioClip[] runClips;
    public AudioClip jumpClip;


    [Header("环境音效")]
    public AudioClip openDoorClip;
    public AudioClip showLightClip;

    private AudioSource musicSource;
    private AudioSource playerSource;
    private AudioSource ambientSource;

    private void Awake()
    {
        if(current==null)
        {
            current = this;
            DontDestroyOnLoad(this.gameObject);
            musicSource = gameObject.AddComponent<AudioSource>();
            playerSource = gameObject.AddComponent<AudioSource>();
            ambientSource = gameObject.AddComponent<AudioSource>();
            musicSource.loop = true;
            musicSource.clip = musicClip;
            musicSource.Play();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public void PlayRunAudio()
    {
        // The int overload of Random.Range excludes its upper bound, so with three clips the index
        // is 0, 1 or 2; runClips needs at least one entry.
        int index = Random.Range(0, runClips.Length);
        playerSource.clip = runClips[index];
        playerSource.Play();
    }

    public void PlayOpenDoor()
    {
        // Both environment sounds share ambientSource, so starting one stops whichever was
        // playing.
        ambientSource.clip = openDoorClip;
        ambientSource.Play();
    }

    public void PlayLight()
    {
        ambientSource.clip = showLightClip;
        ambientSource.Play();
    }
}
