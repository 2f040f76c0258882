/*
 * Damages every Soldier inside radius around the mouse several times over. Use deals the first
 * tick at once, then TickRoutine repeats the circle overlap every repeatDelay seconds at the same
 * captured point, so units that walk in later are hit and units that leave are spared. Dead
 * soldiers take nothing, since Soldier.TakeDamage returns early for them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AcidRain : Spell
{
    public float radius = 1;
    public float repeatDelay = 0.5f;
    public int tickDmg = 1;
    public int numberOfTicks = 3;
    public float effectLifetime = 1;

    public GameObject effectPrefab;


    public override void Use()
    {
        if (onCd)
        {
            SpellHotbar.spellHotbar.DeactiveCurrentSpell();
            return;
        }

        // Casting needs hp strictly above hpCost, because base.Use charges hpCost through
        // Player.TakeDamage.
        if (Player.player.hp <= hpCost) return;

        Debug.Log("using acid rain");
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pos.z = 0;

        Collider2D[] hit = Physics2D.OverlapCircleAll(pos, radius);
        foreach (Collider2D collider in hit)
        {
            Soldier man = collider.GetComponent<Soldier>();
            if (man != null)
            {
                man.TakeDamage(tickDmg);
            }
        }
        StartCoroutine(TickRoutine(pos));
        

        base.Use();

        if (effectPrefab == null) return;
        GameObject effect = Instantiate(effectPrefab, pos, Quaternion.identity);
        Destroy(effect, effectLifetime);

    }

    private IEnumerator TickRoutine(Vector3 targetPosition)
    {
        // The loop starts at 1 because Use already dealt the first tick: numberOfTicks 3 with
        // repeatDelay 0.5 hits at 0, 0.5 and 1 second.
        for (int x = 1; x < numberOfTicks; x++)
        {
            yield return new WaitForSeconds(repeatDelay);

            Collider2D[] hit = Physics2D.OverlapCircleAll(targetPosition, radius);
            foreach (Collider2D collider in hit)
            {
                Soldier man = collider.GetComponent<Soldier>();
                if (man != null)
                {
                    man.TakeDamage(tickDmg);
                }
            }
        }

    }

    
}
