using UnityEngine;

public class MouseClick : MonoBehaviour
{
    private AudioSource audioSource;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Plays on every left click, including clicks over UI.
        if(Input.GetKeyDown(KeyCode.Mouse0))
        {
            audioSource.Play();
        }
    }
}
