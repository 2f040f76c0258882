using UnityEngine;

/// <summary>
/// Hides this object at scene start until enough battles have been won. It is not checked again
/// later.
/// </summary>
public class ShowIfBattlesWon : MonoBehaviour
{
    public int battlesNeeded;
    // Start is called before the first frame update
    void Start()
    {
        if (Player.player.battlesWon < battlesNeeded)
        {
            gameObject.SetActive(false);
        }
    }

   
}
