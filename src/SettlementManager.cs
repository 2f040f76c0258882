/*
 * Overworld settlement map. Start shows a corruption object for each defeated settlement, matched
 * by index. ViewInfo fills the info panel for a clicked settlement and remembers it. Attack marks
 * that settlement defeated, unlocks the settlements it lists and loads its battle scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SettlementManager : MonoBehaviour
{
    public GameObject infoPanel;
    public Button attackButton;
    public Text nameText;
    public Text populationText;
    public Text defenseText;
    public GameObject[] corruption;
    private int selected;

    void Start()
    {
        for (int i = 0; i < Player.player.settlements.Count; i++)
        {
            if (Player.player.settlements[i].defeated)
                corruption[i].SetActive(true);
        }
    }

    void Update()
    {

    }
    public void ViewInfo(int settlement)
    {
        // An index at or past the settlement count is logged as an error and ignored, and the
        // previous selection stays in place.
        if (Player.player.settlements.Count <= settlement)
        {
            Debug.LogError("settlement nema info");
            return;
        }
        selected = settlement;
        infoPanel.SetActive(true);
        // Attacking is allowed only for a settlement that is unlocked and not yet defeated.
        if(!Player.player.settlements[settlement].defeated)
            attackButton.interactable = Player.player.settlements[settlement].unlocked;
        else
            attackButton.interactable = false;
        Debug.Log("unlocked "+Player.player.settlements[settlement].unlocked);
        nameText.text = Player.player.settlements[settlement].name;
        if(Player.player.settlements[settlement].defeated)
        {
            populationText.text = "Population: Sacrificed";
            defenseText.text = "Defense score: Defeated.";
        }
        else
        {
            populationText.text = "Population: " + Player.player.settlements[settlement].population;
            defenseText.text = "Defense score: " + Player.player.settlements[settlement].defenseScore;
        }
    }

    public void Attack()
    {
        if(Player.player.settlements[selected].defeated)
            return;
        // The settlement is marked defeated and its unlocks are applied before the battle scene
        // loads, and lastAttackedSettlement records which one was attacked.
        Player.player.settlements[selected].defeated = true;
        foreach(int i in Player.player.settlements[selected].unlocks)
        {
            Player.player.settlements[i].unlocked = true;
        }
        Player.player.lastAttackedSettlement = selected;        
        SceneManager.LoadScene(Player.player.settlements[selected].sceneId);

    }
}
