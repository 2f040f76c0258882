using UnityEngine;

public class GameVictory : MonoBehaviour
{
    public GameObject victoryObject;
    // Start is called before the first frame update
    void Start()
    {
        // Checked once when the scene loads. With 17 or more battles won, the victory screen is
        // shown.
        if(Player.player.battlesWon >= 17)
        {
            Camera.main.GetComponentInChildren<AudioSource>().enabled = false;
            victoryObject.SetActive(true);
        }
    }
}
