/*
 * Archer attack behaviour: while attacking, it checks its target every attackSpeed seconds. If the
 * target is alive and in range, it triggers the attack animation and fires an arrow arrowDelay
 * seconds later through ShootArrow. When the target dies or leaves range, the coroutine clears the
 * target and sets the soldier walking again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Archer : Soldier
{
    public GameObject arrowPrefab;
    public float arrowDelay;

    protected override IEnumerator Attack()
    {
        state = SoldierState.attacking;
        animator.SetBool("walk", false);
        while (true)
        {
            yield return new WaitForSeconds(attackSpeed);
            if (targetEnemy.healthPoints < 1)
            {
                targetEnemy = null;
                break;
            }
            else if (Vector3.Distance(targetEnemy.transform.position, transform.position) < attackRange)
            {
                animator.SetTrigger("attack");
                Invoke("ShootArrow", arrowDelay);
            }
            else
                break;
        }

        targetEnemy = null;
        state = SoldierState.moving;
        animator.SetBool("walk", true);
    }

    void ShootArrow()
    {
        // The delayed invoke can arrive after the coroutine has ended, so the shot is dropped once
        // the archer is no longer attacking.
        if (state != SoldierState.attacking)
            return;

        if (attackSound != null)
        {
            audioSource.clip = attackSound;
            audioSource.Play();
        }
        Arrow arrow = Instantiate(arrowPrefab, transform.position, Quaternion.identity).GetComponent<Arrow>();
        arrow.target = targetEnemy;
        arrow.transform.right = -(transform.position - targetEnemy.transform.position);
    }
}
