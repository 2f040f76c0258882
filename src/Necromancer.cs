/*
 * Routes damage to the Player's hp and copies the result into healthPoints; the empty Update
 * replaces the base soldier's per-frame behaviour.
 */
using UnityEngine;

public class Necromancer : Soldier
{
    // Update is called once per frame
    protected override void Update()
    {
    }


    public override bool TakeDamage(int amount)
    {
        Debug.Log("necromancer damaged");
        Player.player.TakeDamage(amount);
        healthPoints = Player.player.hp;
        return Player.player.hp < 1;
    }
}
