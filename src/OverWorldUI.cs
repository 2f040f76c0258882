/*
 * Each frame copies the Player's hp and five unit counts into their text fields, so the display
 * follows any change without needing notifications.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverWorldUI : MonoBehaviour
{

    public Text hpText;
    public Text skeletons;
    public Text zombies;
    public Text archers;
    public Text golems;
    public Text throwers;

    // Update is called once per frame
    void Update()
    {
        hpText.text = Player.player.hp.ToString();
        skeletons.text = Player.player.skeletons.ToString();
        zombies.text = Player.player.zombies.ToString();
        archers.text = Player.player.archers.ToString();
        golems.text = Player.player.golems.ToString();
        throwers.text = Player.player.throwers.ToString();
    }
}
