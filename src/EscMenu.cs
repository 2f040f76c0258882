/*
 * In-game pause menu: Escape toggles the menu object. The volume slider sets the mixer's main
 * parameter and stores the value in PlayerPrefs, so it persists between scenes and sessions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class EscMenu : MonoBehaviour
{
    private bool active = false;
    public AudioMixer mixer;
    public Slider volumeSlider;
    public GameObject escMenu;

    void Start()
    {
        // MainMenu loads and saves the same key, so a volume change made in either menu carries
        // over to the other.
        if (PlayerPrefs.HasKey("main"))
        {
            float value = PlayerPrefs.GetFloat("main");
            volumeSlider.value = value;
            mixer.SetFloat("main", value);
            return;
        }
        //or set a default value
        volumeSlider.value = -30;
        mixer.SetFloat("main", -30f);
    }

    public void SetMusicVolume(float value)
    {
        mixer.SetFloat("main", value);
        PlayerPrefs.SetFloat("main", value);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            active = !active;
            escMenu.SetActive(active);
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }
    public void MainMenu()
    {
        SceneManager.LoadScene(0);
    }
}
