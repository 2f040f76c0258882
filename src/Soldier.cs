/*
 * Runs one battle unit as a small state machine: paused does nothing, moving walks toward
 * targetEnemy, and attacking is owned by the Attack coroutine. StartBattle switches to moving,
 * counts the unit in army.unitsAlive and polls CheckForNearbyTargets every half second after a
 * one-second delay, so a moving unit can switch to a closer enemy. Update picks a target when it
 * has none or its target is dead, and starts Attack once in range. TakeDamage returns true once
 * the soldier is dead, which also ends an attacker's loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Soldier : MonoBehaviour
{
    public enum SoldierState { attacking, moving, paused}

    public SoldierState state=SoldierState.paused;
    public BattleSetUp.Unit unitType;
    public float speed;
    public int healthPoints;
    public float attackRange;
    public float attackSpeed;
    public int attackDmg;

    [Header("Audio")]
    public AudioClip attackSound;
    public AudioClip deathSound;
    protected AudioSource audioSource;

    protected Soldier targetEnemy;
    [HideInInspector]
    public Army army;
    [HideInInspector]
    public Army enemyArmy;

    protected Animator animator;

    private Collider2D collider;

    private void Start()
    {
        animator = GetComponent<Animator>();
        collider = GetComponent<Collider2D>();
        audioSource = gameObject.GetComponent<AudioSource>();
        audioSource.pitch = Random.Range(0.95f, 1.05f);


    }

    public void StartBattle()
    {
        // Fetching the components here too lets StartBattle work even if it is called before
        // Start.
        animator = GetComponent<Animator>();
        collider = GetComponent<Collider2D>();

        state = SoldierState.moving;
        animator.SetBool("walk", true);

        // Balanced by the decrement in TakeDamage when the unit dies.
        army.unitsAlive++;

        InvokeRepeating("CheckForNearbyTargets",1,0.5f);
    }

    private void FindNearestEnemy()
    {

        Soldier nearestEnemy = null;
        float nearestDistance = Mathf.Infinity;

        // Linear scan: the first soldier found within attackRange ends the search early, so the
        // target is the closest seen so far, not always the closest overall.
        for (int x = 0; x< enemyArmy.soldiers.Count; x++)
        {

            float distance = Vector3.Distance(enemyArmy.soldiers[x].transform.position, transform.position);

            if (nearestDistance > distance)
            {
                nearestDistance = distance;
                nearestEnemy = enemyArmy.soldiers[x];
                if (nearestDistance < attackRange) break;
            }
        }

        // An empty enemy list leaves nearestEnemy null, so the unit stops walking and idles.
        if (nearestEnemy==null)
        {
            state = SoldierState.paused;
            animator.SetBool("walk", false);

            return;
        }

        targetEnemy = nearestEnemy;
        // Faces the sprite toward the target by setting localScale.x to -1 or 1; any other x scale
        // is replaced.
        Vector3 ls = transform.localScale;
        if (targetEnemy.transform.position.x < transform.position.x)
        {
            ls.x = -1;
        }
        else
        {
            ls.x = 1;
        }
        transform.localScale = ls;

    }

    protected virtual void Update()
    {

        if (state == SoldierState.paused)
        {
            return;
        }

        if (targetEnemy == null || targetEnemy.healthPoints <1)
        {

            FindNearestEnemy();
        }

        // Checked again because FindNearestEnemy pauses the unit and leaves targetEnemy null when
        // no enemy remains.
        if (state == SoldierState.paused)
        {
            return;
        }

        // Attack sets state to attacking before its first wait, so only one Attack starts per
        // approach.
        if (state==SoldierState.moving && Vector3.Distance(targetEnemy.transform.position, transform.position) < attackRange)
        {
            StartCoroutine(Attack());
            return;
        }

        if (state==SoldierState.moving)
        {
            // Scaling by deltaTime makes speed units per second: speed 2 at 0.02 s per frame moves
            // 0.04 units.
            Vector3 dir = (targetEnemy.transform.position -  transform.position).normalized * speed * Time.deltaTime;
            transform.Translate(dir);

        }

    }

    protected virtual IEnumerator Attack()
    {
        state = SoldierState.attacking;
        animator.SetBool("walk", false);        

        // Each round waits attackSpeed seconds first, so attackSpeed is the delay between hits.
        // The loop ends when the hit kills, when the target is found dead, or when it is out of
        // range.
        do
        {
            yield return new WaitForSeconds(attackSpeed);
            if (targetEnemy.healthPoints < 1)
            {
                targetEnemy = null;
                break;
            }
            if (Vector3.Distance(targetEnemy.transform.position, transform.position) < attackRange)
            {
                
                animator.SetTrigger("attack");
                if (attackSound != null)
                {
                    audioSource.clip = attackSound;
                    audioSource.Play();

                }
            }
            else
            {
                targetEnemy = null;
                break;
            }

        } while (!targetEnemy.TakeDamage(attackDmg));

        // targetEnemy is null after the early exits, so the next Update looks for a new one.
        state = SoldierState.moving;
        animator.SetBool("walk", true);

    }

    public virtual bool TakeDamage(int amount)
    {
        // A soldier already dead reports true and changes nothing, so its death handling runs only
        // once.
        if (healthPoints < 1) return true;

        healthPoints -= amount;

        if (healthPoints<1)
        {
            animator.SetTrigger("death");
            army.RemoveSoldier(this);
            state = SoldierState.paused;
            StopAllCoroutines();
            // A trigger collider lets other units pass through the body while it keeps its
            // collider.
            collider.isTrigger = true;

            army.unitsAlive--;

            if (deathSound != null)
            {
                audioSource.clip = deathSound;
                audioSource.Play();

            }

            return true;
        }

        return false;
    }

    private void CheckForNearbyTargets()
    {
        // Only moving units switch targets; an attacking unit keeps its target until Attack ends.
        if (state != SoldierState.moving) return;

        FindNearestEnemy();
    }
}
