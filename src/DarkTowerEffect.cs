/*
 * Sets animator flags once at start from the Player's battlesWon count. Wins above 2, 7 and 12
 * each add one more flag, so 8 wins sets defeated3 and defeated8.
 */
using UnityEngine;

public class DarkTowerEffect : MonoBehaviour
{
    private Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();

        if(Player.player.battlesWon > 2)
        {
            animator.SetBool("defeated3",true);
        }
        if(Player.player.battlesWon > 7)
        {
            animator.SetBool("defeated8",true);
        }
        if(Player.player.battlesWon > 12)
        {
            animator.SetBool("defeated13",true);
        }

    }
}
