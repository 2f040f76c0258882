/*
 * Splash attacker whose attack coroutine repeatedly waits attackSpeed seconds, then damages every
 * Soldier within splashRadius of its current target rather than the target alone. The loop ends,
 * clearing the target and returning the soldier to walking, once the target is dead or has moved
 * beyond attackRange.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SplashSoldier : Soldier
{
    public float splashRadius = 0.5f;

    protected override IEnumerator Attack()
    {
        state = SoldierState.attacking;
        animator.SetBool("walk", false);
        
        while (true)
        {
            yield return new WaitForSeconds(attackSpeed);
            
            // Checked after each wait, since the target may have been killed by other attackers in
            // the meantime.
            if (targetEnemy.healthPoints < 1)
            {
                targetEnemy = null;
                break;
            }

            if (Vector3.Distance(targetEnemy.transform.position, transform.position) < attackRange)
            {
                animator.SetTrigger("attack");
                
                // Play an attack audio source if we have one
                if (attackSound != null)
                {
                    audioSource.clip = attackSound;
                    audioSource.Play();
                }
                
                var hit = Physics2D.OverlapCircleAll(targetEnemy.transform.position, splashRadius);

                foreach (var collider in hit)
                {
                    var soldier = collider.GetComponent<Soldier>();
                    if (soldier != null && soldier != this)
                    {
                        // Enemy-tagged soldiers in the circle take full damage, while any other
                        // Soldier except this one takes a third of attackDmg.
                        if (soldier.CompareTag("Enemy"))
                            soldier.TakeDamage(attackDmg);
                        else 
                            soldier.TakeDamage(attackDmg / 3);
                    }

                    // Once the main target falls below 1 HP, the remaining colliders in the circle
                    // are skipped for this swing.
                    if (targetEnemy.healthPoints < 1)
                    {
                        targetEnemy = null;
                        break;
                    }
                }

                if (targetEnemy == null)
                {
                    break;
                }
            }
            else
            {
                targetEnemy = null;
                break;
            }
        }

        state = SoldierState.moving;
        animator.SetBool("walk", true);
    }
}
