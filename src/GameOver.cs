/*
 * Waits for the Player's hp to drop below 1, then silences the audio source under the main camera
 * and shows the game over object; BackToMenu loads scene 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour
{
    public GameObject gameOver;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(WaitForDeath());
    }

    IEnumerator WaitForDeath()
    {
        yield return new WaitUntil(() => Player.player.hp < 1);
        Camera.main.GetComponentInChildren<AudioSource>().enabled = false;
        gameOver.SetActive(true);

    }

    public void BackToMenu()
    {
        SceneManager.LoadScene(0);
    }

}
