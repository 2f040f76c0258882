/*
 * Splits the soldiers in a circle around the mouse by tag: Enemy soldiers take damage and all
 * others are healed. Both branches require healthPoints above 1, so corpses and soldiers at
 * exactly 1 hp are left alone.
 */
using UnityEngine;

public class LifeTransfer : Spell
{
    public float radius;
    public int damage;
    public int heal;
    public float effectLifetime = 1;

    public GameObject effectPrefab;


    public override void Use()
    {
        if (onCd)
        {
            return;
        }

        if (Player.player.hp <= hpCost) return;

        Debug.Log("using life transfer");
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pos.z = 0;

        Collider2D[] hit = Physics2D.OverlapCircleAll(pos, radius);
        foreach (Collider2D collider in hit)
        {
            Soldier man = collider.GetComponent<Soldier>();
            // Colliders without a Soldier component are skipped. Healing is added directly and is
            // not capped.
            if (man == null) continue;
            // An Enemy at 1 hp fails this test and the else-if too, so it is neither damaged nor
            // healed; at 5 hp it takes damage.
            if (man.CompareTag("Enemy") && man.healthPoints > 1)
            {
                man.TakeDamage(damage);
            }else if (man.healthPoints > 1)
            {
                man.healthPoints += heal;
            }

        }

        // Cost and cooldown are applied only after the effect, once the hp check above has passed.
        base.Use();

        if (effectPrefab == null) return;
        GameObject effect = Instantiate(effectPrefab, pos, Quaternion.identity);
        Destroy(effect, effectLifetime);

    }

   
}
