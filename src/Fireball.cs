/*
 * Deals dmg once to every Soldier within radius of the mouse position and shows an effect there
 * for effectLifetime seconds.
 */
using UnityEngine;

public class Fireball : Spell
{
    public float radius;
    public int dmg;
    public float effectLifetime = 1;

    public GameObject effectPrefab;


    public override void Use()
    {
        if (onCd)
        {
            SpellHotbar.spellHotbar.DeactiveCurrentSpell();
            return;
        }

        // The hp cost is charged here, before any damage; the hp check is done earlier, in
        // SpellHotbar.UseSpell.
        base.Use();

        Debug.Log("using fireball");
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        Collider2D[] hit = Physics2D.OverlapCircleAll(pos, radius);
        foreach (Collider2D collider in hit)
        {
            Soldier man = collider.GetComponent<Soldier>();
            if(man!=null)
            {
                man.TakeDamage(dmg);
            }
        }
        // Zeroing z matters only for the effect's position; OverlapCircleAll takes a Vector2 and
        // drops z anyway.
        pos.z = 0;
        GameObject effect = Instantiate(effectPrefab, pos, Quaternion.identity);
        Destroy(effect, effectLifetime);


    }


   
}
