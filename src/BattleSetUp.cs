/*
 * Runs the pre-battle placement phase: the player picks a unit type from the buttons, then
 * left-clicks on the left half of the field to place one unit, or a square of four, drawing from
 * the Player's unit counts. Selections and placements go through UpdateButtons, which greys out
 * empty types, disables the formation toggle when the selected type has fewer than four, and
 * starts the battle once every count is zero. StartBattle then starts both armies, shows the
 * battle UI and hides this placement object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BattleSetUp : MonoBehaviour
{
    /// <summary>
    /// Unit types that can be placed; Army.CalculateRemains switches on the same values, and
    /// nonPlayer has no prefab or button here.
    /// </summary>
    public enum Unit { skeleton, archer, zombie, fleshGolem, energyThrower, nonPlayer }
    public GameObject skeletonPrefab;
    public GameObject archerPrefab;
    public GameObject zombiePrefab;
    public GameObject golemPrefab;
    public GameObject throwerPrefab;

    [Space]

    public GameObject battleUI;
    public Button skeletonButton;
    public Button archerButton;
    public Button zombieButton;
    public Button golemButton;
    public Button throwerButton;
    public Toggle formationToggle;

    /// <summary>
    /// Button Image components cached in Start; Highlight tints the chosen one green and the rest
    /// white.
    /// </summary>
    private Image skelHighlight;
    private Image archHighlight;
    private Image zombHighlight;
    private Image golemHighlight;
    private Image throwerHighlight;

    /// <summary>
    /// The chosen unit type, which defaults to skeleton until Start picks the first type with units
    /// left.
    /// </summary>
    private Unit selected;
    /// <summary>
    /// True when a click should place four units instead of one; set through ToggleFormation and
    /// cleared when the chosen type has fewer than four.
    /// </summary>
    private bool formation;

    void Start()
    {
        skelHighlight = skeletonButton.GetComponent<Image>();
        archHighlight = archerButton.GetComponent<Image>();
        zombHighlight = zombieButton.GetComponent<Image>();
        golemHighlight = golemButton.GetComponent<Image>();
        throwerHighlight = throwerButton.GetComponent<Image>();

        // UpdateButtons runs before a type is chosen, so during this first check selected still
        // holds its default, skeleton.
        UpdateButtons();
        SelectAvailableUnit();
    }

    public void SelectSkeleton()
    {
        // Each Select method ignores a type with none left, so neither a button nor
        // SelectAvailableUnit can select an empty type.
        if (Player.player.skeletons < 1)
            return;

        selected = Unit.skeleton;
        Highlight(skelHighlight);
        UpdateButtons();
    }

    public void SelectArcher()
    {
        if (Player.player.archers < 1)
            return;

        selected = Unit.archer;
        Highlight(archHighlight);
        UpdateButtons();
    }

    public void SelectZombie()
    {
        if (Player.player.zombies < 1)
            return;

        selected = Unit.zombie;
        Highlight(zombHighlight);
        UpdateButtons();
    }

    public void SelectGolem()
    {
        if (Player.player.golems < 1)
            return;

        selected = Unit.fleshGolem;
        Highlight(golemHighlight);
        UpdateButtons();
    }

    public void SelectThrower()
    {
        if (Player.player.throwers < 1)
            return;

        selected = Unit.energyThrower;
        Highlight(throwerHighlight);
        UpdateButtons();
    }

    void Highlight(Image image)
    {
        // All five images are reset first so that only one button stays green.
        skelHighlight.color = Color.white;
        archHighlight.color = Color.white;
        zombHighlight.color = Color.white;
        golemHighlight.color = Color.white;
        throwerHighlight.color = Color.white;
        image.color = Color.green;
    }

    public void Spawn()
    {
        // The mouse position is converted to world space and flattened to z = 0, so the overlap
        // checks and spawned units sit on the 2D plane.
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pos.z = 0;
        if (pos.x > 0) //only player side
            return;

        //check if there is stuff on the slot
        if (!formation && Physics2D.OverlapCircle(pos, 0.05f)) //single unit, occupies 0.1x0.1 which is about 0.05 radius
            return;
        // SummonFormation places its units 0.1 apart, so a 0.2 box around the click covers all
        // four spots; any collider there cancels the click.
        if (formation && Physics2D.OverlapBox(pos, new Vector2(0.2f, 0.2f), 0)) //formation, occupies 0.2x0.2
            return;


        // Single placement: if the chosen type has run out, the click only switches the selection
        // to another available type; otherwise one prefab is created under the player's army
        // object and the count drops by one.
        if (!formation)
        {
            if (selected == Unit.skeleton)
            {
                if (Player.player.skeletons < 1)
                {
                    SelectAvailableUnit();
                    return;
                }
                // Parenting the unit under the player's army object is what lets Army.StartBattle
                // find it through GetComponentsInChildren.
                Instantiate(skeletonPrefab, pos, Quaternion.identity, Army.playersArmy.transform);
                Player.player.skeletons -= 1;
            }
            else if (selected == Unit.archer)
            {
                if (Player.player.archers < 1)
                {
                    SelectAvailableUnit();
                    return;
                }
                Instantiate(archerPrefab, pos, Quaternion.identity, Army.playersArmy.transform);
                Player.player.archers -= 1;
            }
            else if (selected == Unit.zombie)
            {
                if (Player.player.zombies < 1)
                {
                    SelectAvailableUnit();
                    return;
                }
                Instantiate(zombiePrefab, pos, Quaternion.identity, Army.playersArmy.transform);
                Player.player.zombies -= 1;
            }
            else if (selected == Unit.fleshGolem)
            {
                if (Player.player.golems < 1)
                {
                    SelectAvailableUnit();
                    return;
                }
                Instantiate(golemPrefab, pos, Quaternion.identity, Army.playersArmy.transform);
                Player.player.golems -= 1;
            }
            else if (selected == Unit.energyThrower)
            {
                if (Player.player.throwers < 1)
                {
                    SelectAvailableUnit();
                    return;
                }
                Instantiate(throwerPrefab, pos, Quaternion.identity, Army.playersArmy.transform);
                Player.player.throwers -= 1;
            }
        }
        else // if formation is selected
        {
            // Formation placement needs at least four of the type. With fewer, formation mode is
            // turned off and the click places nothing; for example, with 3 archers the click only
            // clears formation, and the next click places a single archer.
            if (selected == Unit.skeleton)
            {
                if (Player.player.skeletons < 4)
                {
                    formation = false;
                    return;
                }
                SummonFormation(skeletonPrefab, pos);
                Player.player.skeletons -= 4;
            }
            else if (selected == Unit.archer)
            {
                if (Player.player.archers < 4)
                {
                    formation = false;
                    return;
                }
                SummonFormation(archerPrefab, pos);
                Player.player.archers -= 4;
            }
            else if (selected == Unit.zombie)
            {
                if (Player.player.zombies < 4)
                {
                    formation = false;
                    return;
                }
                SummonFormation(zombiePrefab, pos);
                Player.player.zombies -= 4;
            }
            else if (selected == Unit.fleshGolem)
            {
                if (Player.player.golems < 4)
                {
                    formation = false;
                    return;
                }
                SummonFormation(golemPrefab, pos);
                Player.player.golems -= 4;
            }
            else if (selected == Unit.energyThrower)
            {
                if (Player.player.throwers < 4)
                {
                    formation = false;
                    return;
                }
                SummonFormation(throwerPrefab, pos);
                Player.player.throwers -= 4;
            }
        }

        //one of them is zero
        if (selected == Unit.skeleton && Player.player.skeletons < 1)
            SelectAvailableUnit();
        else if (selected == Unit.zombie && Player.player.zombies < 1)
            SelectAvailableUnit();
        else if (selected == Unit.archer && Player.player.archers < 1)
            SelectAvailableUnit();
        else if (selected == Unit.fleshGolem && Player.player.golems < 1)
            SelectAvailableUnit();
        else if (selected == Unit.energyThrower && Player.player.throwers < 1)
            SelectAvailableUnit();

        // UpdateButtons runs after every successful placement, and that is where the battle starts
        // once the last unit is placed.
        UpdateButtons();
    }

    /// <summary>
    /// Creates four units in a square 0.1 apart, centred on position: the first goes at (-0.05,
    /// -0.05) from the click, then the position moves right, up and left. For a click at (-1, 0)
    /// the units land at (-1.05, -0.05), (-0.95, -0.05), (-0.95, 0.05) and (-1.05, 0.05).
    /// </summary>
    void SummonFormation(GameObject prefab, Vector3 position)
    {
        //bottom left
        position.x += -0.05f;
        position.y += -0.05f;
        Instantiate(prefab, position, Quaternion.identity, Army.playersArmy.transform);

        //bottom right
        position.x += 0.1f;
        Instantiate(prefab, position, Quaternion.identity, Army.playersArmy.transform);

        //top right
        position.y += 0.1f;
        Instantiate(prefab, position, Quaternion.identity, Army.playersArmy.transform);

        //top left
        position.x -= 0.1f;
        Instantiate(prefab, position, Quaternion.identity, Army.playersArmy.transform);
    }

    /// <summary>
    /// Handler for the formation toggle. The requested state is kept only when the selected type
    /// has at least four units; otherwise the toggle is forced off and made non-interactive.
    /// </summary>
    public void ToggleFormation(bool state)
    {
        if (selected == Unit.archer && Player.player.archers < 4)
        {
            DisableFormation();
            return;
        }
        else if (selected == Unit.skeleton && Player.player.skeletons < 4)
        {
            DisableFormation();
            return;
        }
        else if (selected == Unit.zombie && Player.player.zombies < 4)
        {
            DisableFormation();
            return;
        }
        else if (selected == Unit.fleshGolem && Player.player.golems < 4)
        {
            DisableFormation();
            return;
        }
        else if (selected == Unit.energyThrower && Player.player.throwers < 4)
        {
            DisableFormation();
            return;
        }

        formation = state;
    }

    /// <summary>
    /// Called both when a formation is unaffordable and from UpdateButtons; the toggle stays
    /// non-interactive until a later UpdateButtons pass turns it back on.
    /// </summary>
    void DisableFormation()
    {
        formationToggle.isOn = false;
        formation = false;
        formationToggle.interactable = false;
    }

    /// <summary>
    /// Each of the five checks does one of three things: it greys out an empty type's button,
    /// disables formation when that type is selected with one to three units, or re-enables the
    /// toggle to show the current formation flag. This method only turns unit buttons off and has
    /// no path that turns one back on.
    /// </summary>
    void UpdateButtons()
    {
        //checking skeletons
        if (Player.player.skeletons < 1)
            skeletonButton.interactable = false;
        else if (selected == Unit.skeleton && Player.player.skeletons < 4)
            DisableFormation();
        else
        {
            // Reached when this type is neither empty nor the selected type with fewer than four,
            // so the toggle is made usable and shows the current formation flag.
            formationToggle.isOn = formation;
            formationToggle.interactable = true;
        }

        //checking archers
        if (Player.player.archers < 1)
            archerButton.interactable = false;
        else if (selected == Unit.archer && Player.player.archers < 4)
            DisableFormation();
        else
        {
            formationToggle.isOn = formation;
            formationToggle.interactable = true;
        }

        //checking zombies
        if (Player.player.zombies < 1)
            zombieButton.interactable = false;
        else if (selected == Unit.zombie && Player.player.zombies < 4)
            DisableFormation();
        else
        {
            formationToggle.isOn = formation;
            formationToggle.interactable = true;
        }

        //checking golems
        if (Player.player.golems < 1)
            golemButton.interactable = false;
        else if (selected == Unit.fleshGolem && Player.player.golems < 4)
            DisableFormation();
        else
        {
            formationToggle.isOn = formation;
            formationToggle.interactable = true;
        }

        //checking throwers
        if (Player.player.throwers < 1)
            throwerButton.interactable = false;
        else if (selected == Unit.energyThrower && Player.player.throwers < 4)
            DisableFormation();
        else
        {
            formationToggle.isOn = formation;
            formationToggle.interactable = true;
        }

        //checking if all units have been placed
        //and starting the battle if so
        if (Player.player.archers < 1 && Player.player.skeletons < 1 && Player.player.zombies < 1 &&
        Player.player.golems < 1 && Player.player.throwers < 1)
            StartBattle();
    }

    /// <summary>
    /// Picks the first type with units left, in the order skeleton, zombie, archer, golem, thrower;
    /// with none left, it changes nothing.
    /// </summary>
    void SelectAvailableUnit()
    {
        if (Player.player.skeletons > 0)
            SelectSkeleton();
        else if (Player.player.zombies > 0)
            SelectZombie();
        else if (Player.player.archers > 0)
            SelectArcher();
        else if (Player.player.golems > 0)
            SelectGolem();
        else if (Player.player.throwers > 0)
            SelectThrower();
    }

    /// <summary>
    /// The enemy army starts first, and its StartBattle also launches the coroutine that waits for
    /// it to be wiped out. Deactivating this object stops Update, so further clicks place no units.
    /// </summary>
    public void StartBattle()
    {
        Army.enemyArmy.StartBattle();
        Army.playersArmy.StartBattle();
        battleUI.SetActive(true);
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Mouse0)) //left click
        {
            // Clicks over UI elements such as the unit buttons are ignored, so selecting a unit
            // doesn't also place one.
            if (!EventSystem.current.IsPointerOverGameObject())
                Spawn();
        }
    }
}
