/*
 * Base for the hotbar spells. Use charges hpCost from the player, marks the spell as on cooldown,
 * disables its Button and deselects it in SpellHotbar; Cooldown re-enables it after cooldown
 * seconds. Subclasses run their effect and call base.Use. Highlight tints the Image green while
 * the spell is selected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Spell : MonoBehaviour
{

    private bool active;

    [HideInInspector]
    public bool onCd = false;
    public int hpCost;
    public float cooldown;
    [HideInInspector]
    public Button button;
    private Image image;

    private void Awake()
    {
        button = GetComponent<Button>();
        image = GetComponent<Image>();
    }

    public virtual void Use()
    {
        // SpellHotbar.UseSpell calls Use only when hp exceeds hpCost, so this payment leaves hp at
        // 1 or more.
        Player.player.TakeDamage(hpCost);

        onCd = true;

        button.interactable = false;
        SpellHotbar.spellHotbar.DeactiveCurrentSpell();
        

        StartCoroutine(Cooldown());
    }

    private IEnumerator Cooldown()
    {
        yield return new WaitForSeconds(cooldown);

        onCd = false;
        button.interactable = true;
   
    }

    public void Highlight(bool active)
    {
        if (active)
        {
            image.color = Color.green;
        }
        else
        {
            image.color = Color.white;
        }
    }

    
}
