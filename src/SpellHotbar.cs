/*
 * Routes player input to spells. A hotbar button calls SelectSpell with its index, and a left
 * click outside the UI casts the selected spell through UseSpell. The static spellHotbar lets
 * spells deselect themselves after casting. After each cast, spells costing at least the remaining
 * hp have their buttons disabled, and Update shows hp in hpText every frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SpellHotbar : MonoBehaviour
{
    public static SpellHotbar spellHotbar;

    private bool spellSelected = false;
    private int currentSpell;
   
    public Spell[] spells;

    [Space]
    public Text hpText;

    private void Awake()
    {
        spellHotbar = this;
    }

    private void Start()
    {
        // The indices fix the order of spells: fireball, raise dead, life transfer, summon, mind
        // rape, acid rain.
        spells[0].button.interactable = Player.player.unlockedFireball;
        spells[1].button.interactable = Player.player.unlockedRaisedead;
        spells[2].button.interactable = Player.player.unlockedLifeTransfer;
        spells[3].button.interactable = Player.player.unlockedSummon;
        spells[4].button.interactable = Player.player.unlockedMindRape;
        spells[5].button.interactable = Player.player.unlockedAcidRain;
    }

    public void SelectSpell(int id)
    {
        // Any click while a spell is selected, even on another spell, only deselects it; a second
        // click picks the new one.
        if (spellSelected)
        {
            DeactiveCurrentSpell();
            return;
        }

        if (!spells[id].onCd)
        {
            spellSelected = true;
            currentSpell = id;
            Debug.Log("selected spell" + id);
            spells[currentSpell].Highlight(true);
        }
    }

    public void DeactiveCurrentSpell()
    {
        Debug.Log("de-selected spell");
        // Runs even when nothing is selected; currentSpell starts at 0, so spells must not be
        // empty.
        spells[currentSpell].Highlight(false);
        spellSelected = false;
    }


    private void UseSpell()
    {
        if (!spellSelected) return;
        // A cast needs hp strictly above hpCost: hpCost 20 with hp 20 is refused.
        if (spells[currentSpell].hpCost >= Player.player.hp)
        {
            DeactiveCurrentSpell();
            return;
        }
        spells[currentSpell].Use();

        DisableHighCostSpells();

    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            DeactiveCurrentSpell();
        }

        // IsPointerOverGameObject filters out clicks on UI, so pressing a hotbar button doesn't
        // cast the current spell.
        if (Input.GetKeyDown(KeyCode.Mouse0) && !EventSystem.current.IsPointerOverGameObject())
        {
            UseSpell();

        }

        hpText.text = Player.player.hp.ToString();
    }

    private void DisableHighCostSpells()
    {
        foreach(Spell spell in spells)
        {
             // Same >= test as UseSpell: with hp 15, every spell costing 15 or more is disabled.
             // Nothing here turns buttons back on.
             if (spell.hpCost >= Player.player.hp)
            {
                spell.button.interactable = false;
            }
        }
    }
}
