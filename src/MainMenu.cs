/*
 * Main menu: restores the saved main mixer volume, or -30 when none is stored. Each slider change
 * is saved under the same key; StartGame loads scene 1 and QuitGame quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public AudioMixer mixer;
    public Slider volumeSlider;

    void Start()
    {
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

    public void StartGame()
    {
        SceneManager.LoadScene(1);
    }

    public void SetMusicVolume(float value)
    {
        mixer.SetFloat("main", value);
        PlayerPrefs.SetFloat("main", value);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
