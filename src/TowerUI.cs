/*
 * Drives the tower shop, where blood (Player.player.hp) buys units and spell unlocks. Each unit
 * type has a slider, a quantity label and a buy button. The Change handlers show the chosen count
 * and its total cost. The Buy handlers charge that cost, add the count to the Player's tally,
 * reset the slider and call UpdateSliders, which caps every slider at what the remaining hp can
 * pay. Spell purchases set the Player's unlock flag and call UpdateSpells to relabel the buttons.
 * Every purchase keeps hp at 1 or more.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerUI : MonoBehaviour
{
    [Header("Summons")]
    public Slider skeletons;
    public Slider zombies;
    public Slider archers;
    public Slider fleshGolem;
    public Slider energyThrower;
    public Text skeletonQuantity;
    public Text zombQuantity;
    public Text archQuantity;
    public Text golemQuantity;
    public Text throwerQuantity;
    public Button buySkeleton;
    public Button buyZombies;
    public Button buyArchers;
    public Button buyGolems;
    public Button buyThrower;

    /// <summary>
    /// Blood per unit; each cost must be nonzero, since UpdateSliders divides by it.
    /// </summary>
    public int skeletonCost;
    public int zombieCost;
    public int archerCost;
    public int golemCost;
    public int throwerCost;

    /// <summary>
    /// Each spell Button pairs with a price that is charged once, when the spell is bought.
    /// </summary>
    [Header("Spells")]
    public Button fireball;
    public int fireballPrice;
    public Button raiseDead;
    public int raiseDeadPrice;
    public Button summonWraiths;
    public int summonWraithsPrice;
    public Button lifeTransfer;
    public int lifeTransferPrice;
    public Button mindRape;
    public int mindRapePrice;
    public Button acidRain;
    public int acidRainPrice;

    private void Start()
    {
        // Sliders and spell buttons are set from the current hp as soon as the shop starts.
        UpdateSliders();
        UpdateSpells();
    }

    public void ChangeSkeletons(float val)
    {
        // Truncates the slider value so the label shows and prices a whole count: 2.7 becomes 2.
        val = (int)val;
        skeletonQuantity.text = val.ToString();

        Text buttonText = buySkeleton.GetComponentInChildren<Text>();

        // The cost shown uses the truncated count: 3 skeletons at skeletonCost 5 reads Sacrifice
        // 15 blood.
        buttonText.text = "Sacrifice " + (val * skeletonCost) + " blood";

    }
    /// <summary>
    /// Same steps as ChangeSkeletons for the zombie slider; the archer, golem and thrower handlers
    /// below follow the same pattern.
    /// </summary>
    public void ChangeZombies(float val)
    {
        val = (int)val;
        zombQuantity.text = val.ToString();

        Text buttonText = buyZombies.GetComponentInChildren<Text>();

        buttonText.text = "Sacrifice " + (val * zombieCost) + " blood";
    }
    public void ChangeArchers(float val)
    {
        val = (int)val;
        archQuantity.text = val.ToString();

        Text buttonText = buyArchers.GetComponentInChildren<Text>();

        buttonText.text = "Sacrifice " + (val * archerCost) + " blood";
    }
    public void ChangeGolems(float val)
    {
        val = (int)val;
        golemQuantity.text = val.ToString();

        Text buttonText = buyGolems.GetComponentInChildren<Text>();

        buttonText.text = "Sacrifice " + (val * golemCost) + " blood";
    }
    public void ChangeThrowers(float val)
    {
        val = (int)val;
        throwerQuantity.text = val.ToString();

        Text buttonText = buyThrower.GetComponentInChildren<Text>();

        buttonText.text = "Sacrifice " + (val * throwerCost) + " blood";
    }


    public void BuySkeletons()
    {
        // (int) truncates before multiplying, matching the price shown by ChangeSkeletons.
        int bloodCost = (int)skeletons.value * skeletonCost;
        // Refuses a purchase that would leave hp below 1: with hp 50 a cost of 50 fails and a cost
        // of 49 goes through, leaving 1.
        if (Player.player.hp - bloodCost < 1)
        {
            Messages.messages.ShowMessage("Not enough blood for worthy sacrifice.", 3);
            return;
        }
        // The check above keeps this payment out of Player.TakeDamage's game-over branch.
        Player.player.TakeDamage(bloodCost);
        Player.player.skeletons += (int)skeletons.value;
        skeletons.value = 0;
        // Resets the quantity and cost labels to an empty selection.
        ChangeSkeletons(0);
        // Remaining hp has changed, so all five slider maximums are recomputed, not just this one.
        UpdateSliders();

    }
    /// <summary>
    /// Same flow as BuySkeletons, for zombies.
    /// </summary>
    public void BuyZombies()
    {
        int bloodCost = (int)zombies.value * zombieCost;
        if (Player.player.hp - bloodCost < 1)
        {
            Messages.messages.ShowMessage("Not enough blood for worthy sacrifice.", 3);
            return;
        }
        Player.player.TakeDamage(bloodCost);
        Player.player.zombies += (int)zombies.value;
        zombies.value = 0;
        ChangeZombies(0);
        UpdateSliders();
    }
    public void BuyArchers()
    {
        int bloodCost = (int)archers.value * archerCost;
        if (Player.player.hp - bloodCost < 1)
        {
            Messages.messages.ShowMessage("Not enough blood for worthy sacrifice.", 3);
            return;
        }
        Player.player.TakeDamage(bloodCost);
        Player.player.archers += (int)archers.value;
        archers.value = 0;
        ChangeArchers(0);
        UpdateSliders();
    }
    public void BuyGolems()
    {
        // The fleshGolem slider feeds Player.golems.
        int bloodCost = (int)fleshGolem.value * golemCost;
        if (Player.player.hp - bloodCost < 1)
        {
            Messages.messages.ShowMessage("Not enough blood for worthy sacrifice.", 3);
            return;
        }
        Player.player.TakeDamage(bloodCost);
        Player.player.golems += (int)fleshGolem.value;
        fleshGolem.value = 0;
        ChangeGolems(0);
        UpdateSliders();
    }
    public void BuyThrowers()
    {
        // The energyThrower slider feeds Player.throwers.
        int bloodCost = (int)energyThrower.value * throwerCost;
        if (Player.player.hp - bloodCost < 1)
        {
            Messages.messages.ShowMessage("Not enough blood for worthy sacrifice.", 3);
            return;
        }
        Player.player.TakeDamage(bloodCost);
        Player.player.throwers += (int)energyThrower.value;
        energyThrower.value = 0;
        ChangeThrowers(0);
        UpdateSliders();
    }

    public void UpdateSliders()
    {

        // Most units affordable while keeping 1 hp, using int division: hp 100 and cost 15 give 99
        // / 15 = 6, which costs 90 and leaves 10.
        skeletons.maxValue = (Player.player.hp -1)/ skeletonCost;
        // Clamps the cases where (hp - 1) / cost goes negative, such as hp 0 with cost 1 giving
        // -1.
        if (skeletons.maxValue < 0) skeletons.maxValue = 0;
        zombies.maxValue = (Player.player.hp - 1) / zombieCost;
        if (zombies.maxValue < 0) zombies.maxValue = 0;
        archers.maxValue = (Player.player.hp - 1) / archerCost;
        if (archers.maxValue < 0) archers.maxValue = 0;
        fleshGolem.maxValue = (Player.player.hp - 1) / golemCost;
        if (fleshGolem.maxValue < 0) fleshGolem.maxValue = 0;
        energyThrower.maxValue = (Player.player.hp - 1) / throwerCost;
        if (energyThrower.maxValue < 0) energyThrower.maxValue = 0;

    }

    public void UpdateSpells()
    {
        UpdateSpellButton(fireball, Player.player.unlockedFireball, fireballPrice);
        UpdateSpellButton(raiseDead, Player.player.unlockedRaisedead, raiseDeadPrice);
        UpdateSpellButton(summonWraiths, Player.player.unlockedSummon, summonWraithsPrice);
        UpdateSpellButton(lifeTransfer, Player.player.unlockedLifeTransfer, lifeTransferPrice);
        UpdateSpellButton(mindRape, Player.player.unlockedMindRape, mindRapePrice);
        UpdateSpellButton(acidRain, Player.player.unlockedAcidRain, acidRainPrice);
    }

    private void UpdateSpellButton(Button button, bool unlocked, int price)
    {
        // The label is the Text found in the button's children.
        Text text = button.GetComponentInChildren<Text>();

        // Owned spells read Acquired and stay disabled.
        if (unlocked)
        {
            text.text = "Acquired";
            button.interactable = false;
        }
        else
        {
            text.text = "Gain for " + price + " blood";
            // A locked spell that would leave hp below 1 is disabled; nothing here sets a button
            // back to interactable.
            if (Player.player.hp - price<1)
            {
                button.interactable = false;
            }
        }
    }

    public void BuyFireball()
    {
        // Buying a spell already owned does nothing.
        if (Player.player.unlockedFireball) return;

        // Same rule as for units: hp 30 with fireballPrice 30 is refused.
        if (Player.player.hp - fireballPrice < 1)
        {
            Messages.messages.ShowMessage("Not enough blood for worthy sacrifice.", 3);
            return;
        }
        Player.player.TakeDamage(fireballPrice);
        Player.player.unlockedFireball = true;
        // Relabels all six spell buttons and disables the locked spells that are now too
        // expensive.
        UpdateSpells();
    }
    public void BuyRaiseDead()
    {
        if (Player.player.unlockedRaisedead) return;

        if (Player.player.hp - raiseDeadPrice < 1)
        {
            Messages.messages.ShowMessage("Not enough blood for worthy sacrifice.", 3);
            return;
        }
        Player.player.TakeDamage(raiseDeadPrice);
        Player.player.unlockedRaisedead = true;
        UpdateSpells();
    }
    public void BuySummon()
    {
        // Unlocks the spell priced by summonWraithsPrice, using the unlockedSummon flag.
        if (Player.player.unlockedSummon) return;

        if (Player.player.hp - summonWraithsPrice < 1)
        {
            Messages.messages.ShowMessage("Not enough blood for worthy sacrifice.", 3);
            return;
        }
        Player.player.TakeDamage(summonWraithsPrice);
        Player.player.unlockedSummon = true;
        UpdateSpells();
    }
    public void BuyLifeTransfer()
    {
        if (Player.player.unlockedLifeTransfer) return;

        if (Player.player.hp - lifeTransferPrice < 1)
        {
            Messages.messages.ShowMessage("Not enough blood for worthy sacrifice.", 3);
            return;
        }
        Player.player.TakeDamage(lifeTransferPrice);
        Player.player.unlockedLifeTransfer = true;
        UpdateSpells();
    }
    public void BuyMindRape()
    {
        if (Player.player.unlockedMindRape) return;

        if (Player.player.hp - mindRapePrice < 1)
        {
            Messages.messages.ShowMessage("Not enough blood for worthy sacrifice.", 3);
            return;
        }
        Player.player.TakeDamage(mindRapePrice);
        Player.player.unlockedMindRape = true;
        UpdateSpells();
    }
    public void BuyAcidRain()
    {
        if (Player.player.unlockedAcidRain) return;

        if (Player.player.hp - acidRainPrice < 1)
        {
            Messages.messages.ShowMessage("Not enough blood for worthy sacrifice.", 3);
            return;
        }
        Player.player.TakeDamage(acidRainPrice);
        Player.player.unlockedAcidRain = true;
        UpdateSpells();

    }

    public void TowerTutorial()
    {

        // towerTutorial records that the tower message has been shown, so it appears only on the
        // first call; the flag is kept on the Player, which lasts across scenes.
        if (!Player.player.towerTutorial)
        {
            Messages.messages.ShowMessage(Player.player.towerMessage, 8);
            Player.player.towerTutorial = true;
        }
    }
}
