using UnityEngine;

public class BackgroundMusic : MonoBehaviour
{
    public AudioClip[] musicClips;
    private AudioSource audioSource;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        // The int overload of Random.Range excludes the maximum, so any index from 0 to Length-1
        // can be picked. An empty array throws.
        audioSource.clip = musicClips[Random.Range(0,musicClips.Length)];
        audioSource.Play();
    }
}
