/*
 * Turns dead enemies near the mouse into zombies for the player. Each Enemy-tagged Soldier with
 * healthPoints below 1 is deactivated and replaced by a zombiePrefab instance, which is parented
 * to Army.playersArmy and registered with AddSoldier, up to maxMobsRaised.
 */
using UnityEngine;

public class RaiseDead : Spell
{
    public float radius;
    public int maxMobsRaised = 10;
    public GameObject effectPrefab;
    public float effectLifetime;
    public GameObject zombiePrefab;


    public override void Use()
    {
        if (onCd)
        {
            return;
        }

        Debug.Log("using raise dead");
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pos.z = 0;

        Collider2D[] hit = Physics2D.OverlapCircleAll(pos, radius);

        int raisedMobs = 0;

        foreach (Collider2D collider in hit)
        {
            Soldier man = collider.GetComponent<Soldier>();
            if (man != null && man.CompareTag("Enemy") && man.healthPoints<1)
            {
                // Deactivating the corpse keeps later casts from raising it again.
                man.gameObject.SetActive(false);
                GameObject zombie = Instantiate(zombiePrefab, man.transform.position, Quaternion.identity, Army.playersArmy.transform);
                Army.playersArmy.AddSoldier(zombie.GetComponent<Soldier>());
                raisedMobs++;

                // Stops the scan at the cap: with maxMobsRaised 10 and 14 corpses in range, only
                // the first 10 in overlap order are raised.
                if (raisedMobs >= maxMobsRaised) break;
            }

        }

        if (effectPrefab == null) return;
        GameObject effect = Instantiate(effectPrefab, pos, Quaternion.identity);
        Destroy(effect, effectLifetime);
        base.Use();


    }

    
}
