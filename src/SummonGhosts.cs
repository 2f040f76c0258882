/*
 * Spell that spawns five ghost soldiers into the player's army at the mouse position and can also
 * show a short-lived effect there. Use checks cooldown and health before casting, then calls the
 * base Spell.
 */
using UnityEngine;

public class SummonGhosts : Spell
{
    public float effectLifetime = 1f;
    public GameObject effectPrefab;
    public GameObject ghostPrefab;

    public override void Use()
    {
        if (onCd)
        {
            SpellHotbar.spellHotbar.DeactiveCurrentSpell();
            return;
        }

        // The player needs strictly more hp than hpCost, so with hp equal to the cost nothing is
        // summoned and base.Use is not reached.
        if (Player.player.hp <= hpCost)
        {
            return;
        }
        Debug.Log("using summon ghosts");

        var spawnPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // ScreenToWorldPoint keeps the camera's depth, so z is set to zero to place the ghosts on
        // the 2D plane.
        spawnPosition.z = 0f;

        SummonFormation(ghostPrefab, spawnPosition);
        
        base.Use();

        if (effectPrefab == null)
        {
            return;
        }
        var effectObj = Instantiate(effectPrefab, spawnPosition, Quaternion.identity);
        Destroy(effectObj, effectLifetime);
    }
    
    private void SummonFormation(GameObject prefab, Vector3 position)
    {
        // Tracing the offsets from the click point gives ghosts at (-0.05,-0.05), (0.05,-0.05),
        // (0.05,0.05), (0.15,0.05), then (0.10,0.025).
        position.x += -0.05f;
        position.y += -0.05f;
        
        // Each ghost is parented under the player's army object and also registered through
        // AddSoldier.
        var newSoldier = Instantiate(prefab, position, Quaternion.identity, Army.playersArmy.transform);
        Army.playersArmy.AddSoldier(newSoldier.GetComponent<Soldier>());
        position.x += 0.1f;
        
        newSoldier = Instantiate(prefab, position, Quaternion.identity, Army.playersArmy.transform);
        Army.playersArmy.AddSoldier(newSoldier.GetComponent<Soldier>());
        position.y += 0.1f;
        
        newSoldier = Instantiate(prefab, position, Quaternion.identity, Army.playersArmy.transform);
        Army.playersArmy.AddSoldier(newSoldier.GetComponent<Soldier>());
        position.x += 0.1f;
        
        newSoldier = Instantiate(prefab, position, Quaternion.identity, Army.playersArmy.transform);
        Army.playersArmy.AddSoldier(newSoldier.GetComponent<Soldier>());

        position.x += -0.05f;
        position.y += -0.025f;
        
        newSoldier = Instantiate(prefab, position, Quaternion.identity, Army.playersArmy.transform);
        Army.playersArmy.AddSoldier(newSoldier.GetComponent<Soldier>());
    }
}
