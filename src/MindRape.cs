/*
 * Freezes enemies near the mouse. Every living Enemy-tagged Soldier in radius has its coroutines
 * stopped and its state set to paused, which makes Soldier.Update return early. LiftSpell then
 * waits duration seconds and sets the survivors back to moving, so their Update resumes chasing
 * targets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MindRape : Spell
{
    public float radius = 1;
    public float duration = 0.5f;
    public float effectLifetime = 1;

    public GameObject effectPrefab;


    public override void Use()
    {
        if (onCd)
        {
            SpellHotbar.spellHotbar.DeactiveCurrentSpell();
            return;
        }
        if (Player.player.hp <= hpCost) return;

        Debug.Log("using mind rape");
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pos.z = 0;

        Collider2D[] hit = Physics2D.OverlapCircleAll(pos, radius);

        List<Soldier> mindRapedSoldiers = new List<Soldier>();

        foreach (Collider2D collider in hit)
        {
            if (collider.CompareTag("Enemy"))
            {
                Soldier man = collider.GetComponent<Soldier>();
                // healthPoints >= 1 leaves out corpses, whose state must stay paused.
                if (man != null && man.healthPoints >= 1)
                {
                    mindRapedSoldiers.Add(man);
                    // Stopping coroutines ends any running Attack, whose exit would otherwise set
                    // state back to moving before the freeze ends.
                    man.StopAllCoroutines();
                    man.state = Soldier.SoldierState.paused;
                }
            }

        }

        StartCoroutine(LiftSpell(mindRapedSoldiers));


        base.Use();


        if (effectPrefab == null) return;
        GameObject effect = Instantiate(effectPrefab, pos, Quaternion.identity);
        Destroy(effect, effectLifetime);

    }

   

    private IEnumerator LiftSpell(List<Soldier> soldiers)
    {
        yield return new WaitForSeconds(duration);
        for (int x = 0; x< soldiers.Count;x++)
        {
            // Only soldiers still alive are released; soldiers killed meanwhile keep the paused
            // state that TakeDamage gave them.
            if (soldiers[x].healthPoints >= 1) soldiers[x].state = Soldier.SoldierState.moving;
        }
    }
}
