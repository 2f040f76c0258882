/*
 * Shows or hides each spell's object once at start, according to the Player's matching unlocked
 * flag. A spell unlocked later appears only after this object starts again, for example when the
 * scene reloads.
 */
using UnityEngine;

public class HideLockedSpells : MonoBehaviour
{

    public GameObject fireball;
    public GameObject raiseDead;
    public GameObject lifeTransfer;
    public GameObject summonWraith;
    public GameObject mindRape;
    public GameObject acidRain;
    // Start is called before the first frame update
    void Start()
    {
        fireball.SetActive(Player.player.unlockedFireball);
        raiseDead.SetActive(Player.player.unlockedRaisedead);
        lifeTransfer.SetActive(Player.player.unlockedLifeTransfer);
        summonWraith.SetActive(Player.player.unlockedSummon);
        mindRape.SetActive(Player.player.unlockedMindRape);
        acidRain.SetActive(Player.player.unlockedAcidRain);
        
    }
}
