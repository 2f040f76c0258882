/*
 * Holds one side of a battle. Awake publishes the instance as the static player or enemy army.
 * StartBattle gathers child soldiers, links each to its own and the opposing army, and starts
 * them; AddSoldier does the same for a unit joining later. Only the enemy army runs CheckWhoWon,
 * which waits for unitsAlive to reach zero, credits the player's listed soldiers back to the
 * Player's stock, shows a message and loads scene 1.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Army : MonoBehaviour
{
    public bool playerArmy;
    public static Army playersArmy;
    public static Army enemyArmy;
    public List<Soldier> soldiers;
    public int unitsAlive;

    void Awake()
    {
        if (playerArmy)
            playersArmy = this;
        else
            enemyArmy = this;
    }
    void Start()
    {
        if(playerArmy && Player.player.battlesWon < 1)
        {
            Messages.messages.ShowMessage(Player.player.firstBattleMessage,8f);
        }
    }

    
    public void StartBattle()
    {
        soldiers.Clear();
        soldiers.AddRange(GetComponentsInChildren<Soldier>());
        // This local shadows the static field: for the player army it stays the enemy army, and
        // for the enemy army it becomes the player's army.
        Army enemyArmy = Army.enemyArmy;
        if(!playerArmy)
            enemyArmy = Army.playersArmy;
        foreach(Soldier soldier in soldiers)
        {
            soldier.army = this;
            soldier.enemyArmy = enemyArmy;
            soldier.StartBattle();
        }
        if(!playerArmy)
            StartCoroutine(CheckWhoWon());

    }

    public void AddSoldier(Soldier soldier)
    {
        soldiers.Add(soldier);
        Army enemyArmy = Army.enemyArmy;
        if(!playerArmy)
            enemyArmy = Army.playersArmy;
        soldier.army = this;
        soldier.enemyArmy = enemyArmy;
        soldier.StartBattle();
    }

    /// <summary>
    /// Unlike the single-soldier overload, this only appends to the list and does not set army
    /// links or call StartBattle.
    /// </summary>
    public void AddSoldier(List<Soldier> soldiers)
    {
        this.soldiers.AddRange(soldiers);
    }

    public void RemoveSoldier(Soldier soldier)
    {
        soldiers.Remove(soldier);
    }

    IEnumerator CheckWhoWon()
    {
        yield return new WaitUntil(() => unitsAlive == 0);
        Debug.Log("player won");
        playersArmy.CalculateRemains();
        Messages.messages.ShowMessage("Battle Won!",3f);
        yield return new WaitForSeconds(3f);
        Player.player.BattleWon();
        SceneManager.LoadScene(1);

    }

    /// <summary>
    /// Each listed soldier adds one unit of its type back to the Player's counts; a type with no
    /// case here, such as nonPlayer, adds nothing.
    /// </summary>
    public void CalculateRemains()
    {
        foreach(Soldier soldier in soldiers)
        {
            switch(soldier.unitType)
            {
                case BattleSetUp.Unit.skeleton:
                Player.player.skeletons++;
                break;
                case BattleSetUp.Unit.archer:
                Player.player.archers++;
                break;
                case BattleSetUp.Unit.zombie:
                Player.player.zombies++;
                break;
                case BattleSetUp.Unit.fleshGolem:
                Player.player.golems++;
                break;
                case BattleSetUp.Unit.energyThrower:
                Player.player.throwers++;
                break;

            }
        }
    }
}
