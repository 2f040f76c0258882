/*
 * Holds the player state that lasts across scenes: blood as hp, bought unit counts, spell unlock
 * flags, settlements and tutorial messages. Awake keeps the first instance as the static
 * Player.player and destroys later duplicates, and Start marks it DontDestroyOnLoad. BattleWon
 * adds the population of settlements[lastAttackedSettlement] to hp. TakeDamage spends hp and
 * destroys the object once hp drops below 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    public static Player player;
    public List<Settlement> settlements;

    public int hp = 100;

    public int skeletons = 0;
    public int zombies = 0;
    public int archers = 0;
    public int golems = 0;
    public int throwers = 0;


    public bool unlockedFireball = true;
    public bool unlockedRaisedead = true;
    public bool unlockedLifeTransfer = true;
    public bool unlockedSummon = true;
    public bool unlockedMindRape = true;
    public bool unlockedAcidRain = true;
    [Space]
    public int lastAttackedSettlement;

    [Space]
    public string startMessage;
    public bool towerTutorial;
    public string towerMessage;
    public string firstWinMessage;
    public string firstBattleMessage;

    public int battlesWon;

    private void Awake()
    {
        // A second Player destroys itself, so the first one and its state stay in use.
        if (player != null)
        {
            Destroy(gameObject);
            return;
        }

        player = this;
    }


    private void Start()
    {

        DontDestroyOnLoad(gameObject);

        Messages.messages.ShowMessage(startMessage, 5);
    }


    public void BattleWon()
    {

        Debug.Log("lastAttackedSettlement " + lastAttackedSettlement);

        // Random.Range with int arguments excludes the upper bound, so 0 to 3 picks one of the
        // four messages.
        switch (Random.Range(0,4))
        {
            case 0:
                Messages.messages.ShowMessage("Defeated " + settlements[lastAttackedSettlement].name + " and sacrified villagers to the Dark Lord for " + settlements[lastAttackedSettlement].population + " Blood!", 5);
                break;
            case 1:
                Messages.messages.ShowMessage("Defeated " + settlements[lastAttackedSettlement].name + " and sacrified villagers to the Dark Lord for " + settlements[lastAttackedSettlement].population + " Blood! He is pleased.", 5);
                break;
            case 2:
                Messages.messages.ShowMessage(settlements[lastAttackedSettlement].name + " burns and villagers were a good gift to the Dark Lord. He rewards you with " + settlements[lastAttackedSettlement].population + " Blood!", 5);
                break;
            case 3:
                Messages.messages.ShowMessage(settlements[lastAttackedSettlement].name + " treatens the great plans of the the Dark Lord no more. He rewards you with " + settlements[lastAttackedSettlement].population + " Blood!", 5);
                break;
        }

        // The reward equals the settlement's population, so lastAttackedSettlement must be a valid
        // index into settlements.
        hp += settlements[lastAttackedSettlement].population;
        battlesWon++;

        // battlesWon equals 1 only right after the first win, so firstWinMessage shows once.
        if (battlesWon==1)
        {
            Messages.messages.ShowMessage(firstWinMessage, 5);
        }
    }

    public void TakeDamage(int amount)
    {

        hp -= amount;
        // hp is both blood and life: dropping below 1 ends the game, and the Player is destroyed
        // half a second later.
        if (hp<1)
        {
            Debug.Log("Game Over");
            Destroy(gameObject, 0.5f);
        }
    }

}
