// The host's part, in place of the Unity editor's scenes and prefabs: each builder makes the
// objects, Inspector values and button wiring of one scene. Art and sound are blank placeholders.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each builder runs while the driver is building, which holds back Awake until the whole scene
/// exists. Fields set right after AddComponent are therefore in place before any script wakes.
/// </summary>
public static class Scenes
{
    /// <summary>The one mixer that all scenes share.</summary>
    public static readonly AudioMixer mixer = new AudioMixer();

    /// <summary>
    /// Indexed by settlement number, so it needs at least the 17 entries that OverworldScene asks
    /// for; the 17 markers and corruption slots use the same count.
    /// </summary>
    private static readonly string[] settlementNames =
    {
        "Ashford", "Brackenmoor", "Cindervale", "Dunhollow", "Elmwick", "Fenmarsh", "Greywater", "Harrowfield", "Ivybridge",
        "Jarrowdale", "Kestrel Hill", "Larkmoor", "Millbrook", "Northfold", "Oakhaven", "Pinecross", "Queensmere"
    };

    /// <summary>
    /// The numbers are the scene ids that loads use: 0 for the menu, 1 for the overworld and 2 for
    /// battle, the last being the sceneId every settlement carries.
    /// </summary>
    public static void Register()
    {
        Driver.Register(0, MainMenuScene);
        Driver.Register(1, OverworldScene);
        Driver.Register(2, BattleScene);
    }

    private static void MainMenuScene()
    {
        CameraAndClick();
        MainMenu menu = Make("MainMenu").AddComponent<MainMenu>();
        menu.mixer = mixer;
        // The menu volume slider runs from -80 up to 0, and each change calls the menu's
        // SetMusicVolume.
        menu.volumeSlider = MakeSlider("Volume", null, -80, 0, menu.SetMusicVolume);
        MakeButton("Play", null, menu.StartGame);
        MakeButton("Quit", null, menu.QuitGame);
    }

    private static void OverworldScene()
    {
        CameraAndClick();
        MakeMessages();

        Player player = Make("Player").AddComponent<Player>();
        // All six spells start locked, so the tower is the only place they are gained.
        player.unlockedFireball = player.unlockedRaisedead = player.unlockedLifeTransfer = false;
        player.unlockedSummon = player.unlockedMindRape = player.unlockedAcidRain = false;
        player.startMessage = "The Dark Lord hungers. Raise troops in the dark tower, then attack a settlement.";
        player.towerMessage = "Sacrifice your blood here for undead troops and dark spells.";
        player.firstWinMessage = "The first settlement burns. The others will follow.";
        player.firstBattleMessage = "Pick a troop type and click your half of the field to place it.";
        // Settlement i gets population 10 + 5i and defence 1 + i, and it unlocks i + 1. Dunhollow,
        // i = 3, has population 25, defence 4 and unlocks 4. Only Ashford, i = 0, starts unlocked,
        // and Queensmere, i = 16, unlocks nothing.
        player.settlements = Enumerable.Range(0, 17).Select(i => new Settlement
        {
            name = settlementNames[i], population = 10 + 5 * i, defenseScore = 1 + i, unlocked = i == 0,
            unlocks = i < 16 ? new[] { i + 1 } : new int[0], sceneId = 2
        }).ToList();

        OverWorldUI ui = Make("OverWorldUI").AddComponent<OverWorldUI>();
        ui.hpText = MakeText("HP", ui.transform);
        ui.skeletons = MakeText("SkeletonCount", ui.transform);
        ui.zombies = MakeText("ZombieCount", ui.transform);
        ui.archers = MakeText("ArcherCount", ui.transform);
        ui.golems = MakeText("GolemCount", ui.transform);
        ui.throwers = MakeText("ThrowerCount", ui.transform);

        SettlementManager manager = Make("SettlementManager").AddComponent<SettlementManager>();
        manager.corruption = new GameObject[17];
        for (int i = 0; i < 17; i++)
        {
            // The copy gives each click lambda its own number. Capturing the loop variable i would
            // make every marker open settlement 17, the value i has once the loop ends.
            int id = i;
            // Markers run from x = -8 to x = 8, with even ones at y = -2 and odd ones at y = -3,
            // so i = 5 sits at (-3, -3). Its corruption sprite shares the point but starts hidden.
            Vector3 at = new Vector3(-8 + i, i % 2 == 0 ? -2 : -3);
            GameObject marker = MakeSprite("Settlement" + i, at);
            // With radius 0.4, neighbours are about 1.41 apart, more than the 0.8 two radii span,
            // so a click can hit only one marker.
            marker.AddComponent<CircleCollider2D>().radius = 0.4f;
            marker.AddComponent<TownStateColor>().settlementId = i;
            marker.AddComponent<MouseClickEvent>().clickEvent = Event(() => manager.ViewInfo(id));
            manager.corruption[i] = MakeSprite("Corruption" + i, at);
            manager.corruption[i].SetActive(false);
        }
        // The info panel starts inactive under the manager. Its texts and its Attack and CloseInfo
        // buttons are children, so they show only while the panel is active.
        manager.infoPanel = Make("InfoPanel", manager.transform, false);
        manager.nameText = MakeText("SettlementName", manager.infoPanel.transform);
        manager.populationText = MakeText("Population", manager.infoPanel.transform);
        manager.defenseText = MakeText("Defense", manager.infoPanel.transform);
        manager.attackButton = MakeButton("Attack", manager.infoPanel.transform, manager.Attack);
        MakeButton("CloseInfo", manager.infoPanel.transform, () => manager.infoPanel.SetActive(false));

        // The tower panel starts hidden. A click on the tower first shows the panel and then calls
        // TowerTutorial, because the event's listeners run in the order they are given.
        GameObject towerPanel = Make("TowerPanel", null, false);
        TowerUI tower = towerPanel.AddComponent<TowerUI>();
        GameObject darkTower = MakeSprite("DarkTower", new Vector3(0, 2));
        darkTower.AddComponent<Animator>();
        darkTower.AddComponent<DarkTowerEffect>();
        darkTower.AddComponent<CircleCollider2D>().radius = 1;
        darkTower.AddComponent<MouseClickEvent>().clickEvent = Event(() => towerPanel.SetActive(true), tower.TowerTutorial);

        // Each troop row is a slider with range 0 to 0, a quantity text starting at "0" and a buy
        // button labelled with 0 blood. The slider can hold nothing but 0 until its maximum is
        // raised.
        Transform p = towerPanel.transform;
        (tower.skeletonCost, tower.zombieCost, tower.archerCost, tower.golemCost, tower.throwerCost) = (2, 3, 4, 10, 8);
        (tower.skeletons, tower.skeletonQuantity, tower.buySkeleton) = MakeTroop("Skeleton", p, tower.ChangeSkeletons, tower.BuySkeletons);
        (tower.zombies, tower.zombQuantity, tower.buyZombies) = MakeTroop("Zombie", p, tower.ChangeZombies, tower.BuyZombies);
        (tower.archers, tower.archQuantity, tower.buyArchers) = MakeTroop("Archer", p, tower.ChangeArchers, tower.BuyArchers);
        (tower.fleshGolem, tower.golemQuantity, tower.buyGolems) = MakeTroop("Golem", p, tower.ChangeGolems, tower.BuyGolems);
        (tower.energyThrower, tower.throwerQuantity, tower.buyThrower) = MakeTroop("Thrower", p, tower.ChangeThrowers, tower.BuyThrowers);
        // An empty label, unlike a null one, still makes a label child, so each spell button
        // carries a text object to write into.
        tower.fireball = MakeButton("GainFireball", p, tower.BuyFireball, "");
        tower.raiseDead = MakeButton("GainRaiseDead", p, tower.BuyRaiseDead, "");
        tower.summonWraiths = MakeButton("GainSummon", p, tower.BuySummon, "");
        tower.lifeTransfer = MakeButton("GainLifeTransfer", p, tower.BuyLifeTransfer, "");
        tower.mindRape = MakeButton("GainMindRape", p, tower.BuyMindRape, "");
        tower.acidRain = MakeButton("GainAcidRain", p, tower.BuyAcidRain, "");
        (tower.fireballPrice, tower.raiseDeadPrice, tower.summonWraithsPrice) = (5, 8, 10);
        (tower.lifeTransferPrice, tower.mindRapePrice, tower.acidRainPrice) = (8, 10, 12);
        MakeButton("CloseTower", p, () => towerPanel.SetActive(false));

        // The ruins sprite carries the ShowIfBattlesWon script, with battlesNeeded set to 3.
        MakeSprite("Ruins", new Vector3(4, 2)).AddComponent<ShowIfBattlesWon>().battlesNeeded = 3;
        GameVictory victory = Make("GameVictory").AddComponent<GameVictory>();
        // The victory text is made active so that it can be given its text, and it is then hidden
        // at once.
        victory.victoryObject = MakeText("Victory", victory.transform, "Victory! All settlements serve the Dark Lord.").gameObject;
        victory.victoryObject.SetActive(false);
        MakeEscMenu();
    }

    private static void BattleScene()
    {
        CameraAndClick();
        MakeMessages();

        // The arguments after the unit type are health, speed, attack range, attack speed and
        // damage, so a skeleton has 10 health, speed 1, range 0.2, attack speed 1 and damage 3.
        // Made without an army, each template starts inactive.
        GameObject skeleton = MakeSoldier<Soldier>("Skeleton", BattleSetUp.Unit.skeleton, 10, 1, 0.2f, 1, 3).gameObject;
        GameObject zombie = MakeSoldier<Soldier>("Zombie", BattleSetUp.Unit.zombie, 20, 0.6f, 0.2f, 1.5f, 4).gameObject;
        // The archer's own damage is 0. The arrow template below carries damage 4 and speed 5, and
        // it is shared by the player's archers and the enemy hunter.
        Archer archer = MakeSoldier<Archer>("Archer", BattleSetUp.Unit.archer, 8, 0.8f, 3, 1.5f, 0);
        GameObject golem = MakeSoldier<Soldier>("Golem", BattleSetUp.Unit.fleshGolem, 80, 0.5f, 0.25f, 2, 8).gameObject;
        GameObject thrower = MakeSoldier<SplashSoldier>("Thrower", BattleSetUp.Unit.energyThrower, 10, 0.7f, 1.5f, 2, 6).gameObject;
        GameObject ghost = MakeSoldier<Soldier>("Ghost", BattleSetUp.Unit.nonPlayer, 6, 1.5f, 0.2f, 1, 2).gameObject;
        GameObject arrow = Make("Arrow", null, false);
        Arrow arrowScript = arrow.AddComponent<Arrow>();
        (arrowScript.speed, arrowScript.damage) = (5, 4);
        arrow.AddComponent<AudioSource>();
        (archer.arrowPrefab, archer.arrowDelay) = (arrow, 0.2f);
        // One inactive effect sprite is handed to every spell as its effect prefab.
        GameObject effect = MakeSprite("Effect", new Vector3());
        effect.SetActive(false);

        // Both armies start with empty soldier lists; the soldiers placed under them here are
        // children and are not added to those lists in this builder.
        Army playerArmy = Make("PlayerArmy").AddComponent<Army>();
        playerArmy.playerArmy = true;
        playerArmy.soldiers = new List<Soldier>();
        // The necromancer stands at (-8, 0) with speed, range and damage all 0.
        MakeSoldier<Necromancer>("Necromancer", BattleSetUp.Unit.nonPlayer, 100, 0, 0, 1, 0, playerArmy.transform, new Vector3(-8, 0));
        Army enemyArmy = Make("EnemyArmy").AddComponent<Army>();
        enemyArmy.soldiers = new List<Soldier>();
        // The four enemies stand at x = 2 and y = 1.5, 0.5, -0.5 and -1.5. They are tagged "Enemy"
        // because this army's playerArmy flag is false.
        for (int i = 0; i < 4; i++)
            MakeSoldier<Soldier>("Enemy" + i, BattleSetUp.Unit.nonPlayer, 8, 1, 0.2f, 1, 2, enemyArmy.transform, new Vector3(2, 1.5f - i));
        Archer hunter = MakeSoldier<Archer>("Enemy4", BattleSetUp.Unit.nonPlayer, 6, 0.8f, 2, 2, 0, enemyArmy.transform, new Vector3(3, 0));
        (hunter.arrowPrefab, hunter.arrowDelay) = (arrow, 0.2f);

        BattleSetUp setup = Make("BattleSetUp").AddComponent<BattleSetUp>();
        (setup.skeletonPrefab, setup.zombiePrefab, setup.archerPrefab, setup.golemPrefab, setup.throwerPrefab) =
            (skeleton, zombie, archer.gameObject, golem, thrower);
        setup.skeletonButton = MakeButton("PlaceSkeleton", setup.transform, setup.SelectSkeleton);
        setup.archerButton = MakeButton("PlaceArcher", setup.transform, setup.SelectArcher);
        setup.zombieButton = MakeButton("PlaceZombie", setup.transform, setup.SelectZombie);
        setup.golemButton = MakeButton("PlaceGolem", setup.transform, setup.SelectGolem);
        setup.throwerButton = MakeButton("PlaceThrower", setup.transform, setup.SelectThrower);
        // Every placement button made above gets an Image.
        foreach (Button button in setup.GetComponentsInChildren<Button>()) button.gameObject.AddComponent<Image>();
        setup.formationToggle = Make("Formation", setup.transform).AddComponent<Toggle>();
        setup.formationToggle.onValueChanged.AddListener(setup.ToggleFormation);

        setup.battleUI = Make("BattleUI", null, false);
        SpellHotbar hotbar = setup.battleUI.AddComponent<SpellHotbar>();
        HideLockedSpells hide = setup.battleUI.AddComponent<HideLockedSpells>();
        Transform ui = setup.battleUI.transform;
        // The numbers are the hotbar id, the health cost and the cooldown: fireball is id 0, costs
        // 5 and waits 3. Each id must match the spell's index in hotbar.spells below.
        Fireball fireball = MakeSpell<Fireball>("CastFireball", ui, hotbar, 0, 5, 3);
        (fireball.radius, fireball.dmg, fireball.effectPrefab) = (1, 10, effect);
        RaiseDead raiseDead = MakeSpell<RaiseDead>("CastRaiseDead", ui, hotbar, 1, 8, 5);
        (raiseDead.radius, raiseDead.maxMobsRaised, raiseDead.effectPrefab, raiseDead.effectLifetime, raiseDead.zombiePrefab) =
            (1, 3, effect, 1, zombie);
        LifeTransfer lifeTransfer = MakeSpell<LifeTransfer>("CastLifeTransfer", ui, hotbar, 2, 6, 4);
        (lifeTransfer.radius, lifeTransfer.damage, lifeTransfer.heal, lifeTransfer.effectPrefab) = (1, 4, 4, effect);
        SummonGhosts summon = MakeSpell<SummonGhosts>("CastSummon", ui, hotbar, 3, 10, 8);
        (summon.ghostPrefab, summon.effectPrefab) = (ghost, effect);
        MindRape mindRape = MakeSpell<MindRape>("CastMindRape", ui, hotbar, 4, 6, 6);
        (mindRape.radius, mindRape.duration, mindRape.effectPrefab) = (1, 3, effect);
        AcidRain acidRain = MakeSpell<AcidRain>("CastAcidRain", ui, hotbar, 5, 8, 6);
        (acidRain.radius, acidRain.tickDmg, acidRain.effectPrefab) = (1, 2, effect);
        // The order is fireball, raise dead, life transfer, summon, mind rape and acid rain, the
        // same order as ids 0 to 5 given to MakeSpell.
        hotbar.spells = new Spell[] { fireball, raiseDead, lifeTransfer, summon, mindRape, acidRain };
        hotbar.hpText = MakeText("BattleHP", ui);
        (hide.fireball, hide.raiseDead, hide.lifeTransfer) = (fireball.gameObject, raiseDead.gameObject, lifeTransfer.gameObject);
        (hide.summonWraith, hide.mindRape, hide.acidRain) = (summon.gameObject, mindRape.gameObject, acidRain.gameObject);

        GameOver gameOver = Make("GameOver").AddComponent<GameOver>();
        // The game-over panel and its BackToMenu button stay hidden until something activates the
        // panel.
        gameOver.gameOver = Make("GameOverPanel", gameOver.transform, false);
        MakeButton("BackToMenu", gameOver.gameOver.transform, gameOver.BackToMenu);
        MakeEscMenu();
    }

    private static void CameraAndClick()
    {
        // Each scene builds its own camera. The "MainCamera" tag is what Camera.main looks for,
        // and z = -10 places it behind the 2D field.
        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        // The music clips and the click sound are named placeholder clips with no data.
        camera.AddComponent<BackgroundMusic>().musicClips = new[] { new AudioClip { name = "Music1" }, new AudioClip { name = "Music2" } };
        GameObject click = Make("Click");
        click.AddComponent<AudioSource>().clip = new AudioClip { name = "ClickSound" };
        click.AddComponent<MouseClick>();
    }

    private static void MakeMessages()
    {
        // Only the overworld and battle scenes get a message text; the menu has none.
        Messages messages = Make("Messages").AddComponent<Messages>();
        messages.messageText = MakeText("MessageText", messages.transform);
    }

    private static void MakeEscMenu()
    {
        EscMenu esc = Make("EscMenu").AddComponent<EscMenu>();
        esc.mixer = mixer;
        // The escape panel starts hidden, and its volume slider, quit button and main-menu button
        // live inside it.
        esc.escMenu = Make("EscPanel", esc.transform, false);
        esc.volumeSlider = MakeSlider("EscVolume", esc.escMenu.transform, -80, 0, esc.SetMusicVolume);
        MakeButton("EscQuit", esc.escMenu.transform, esc.QuitGame);
        MakeButton("EscMainMenu", esc.escMenu.transform, esc.MainMenu);
    }

    /// <summary>The tower's slider, quantity and labelled buy button for one troop type.</summary>
    private static (Slider, Text, Button) MakeTroop(string type, Transform panel, UnityAction<float> change, UnityAction buy) =>
        (MakeSlider(type + "Slider", panel, 0, 0, change), MakeText(type + "Quantity", panel, "0"),
            MakeButton("Buy" + type + "s", panel, buy, "Sacrifice 0 blood"));

    /// <summary>
    /// A unit with no army is an inactive template for spawning. A unit under an army that is not
    /// the player's is tagged "Enemy". The army transform must carry an Army component, or
    /// GetComponent returns null and the lookup throws.
    /// </summary>
    private static T MakeSoldier<T>(string name, BattleSetUp.Unit type, int hp, float speed, float range, float attackSpeed, int damage,
        Transform army = null, Vector3 at = new Vector3()) where T : Soldier, new()
    {
        GameObject unit = MakeSprite(name, at, army);
        unit.SetActive(army != null);
        if (army != null && !army.GetComponent<Army>().playerArmy) unit.tag = "Enemy";
        // The collider radius of 0.05 lets units stand close together without overlapping.
        unit.AddComponent<CircleCollider2D>().radius = 0.05f;
        unit.AddComponent<Animator>();
        unit.AddComponent<AudioSource>();
        T soldier = unit.AddComponent<T>();
        (soldier.unitType, soldier.healthPoints, soldier.speed, soldier.attackRange, soldier.attackSpeed, soldier.attackDmg) =
            (type, hp, speed, range, attackSpeed, damage);
        return soldier;
    }

    private static T MakeSpell<T>(string name, Transform parent, SpellHotbar hotbar, int id, int hpCost, float cooldown) where T : Spell, new()
    {
        // A click on the spell's button selects that spell's id on the hotbar; the Spell component
        // sits on the button itself.
        Button button = MakeButton(name, parent, () => hotbar.SelectSpell(id));
        button.gameObject.AddComponent<Image>();
        T spell = button.gameObject.AddComponent<T>();
        (spell.hpCost, spell.cooldown) = (hpCost, cooldown);
        return spell;
    }

    /// <summary>
    /// The parent is set before the active flag, so an object made inactive under its parent is
    /// hidden from the start.
    /// </summary>
    private static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject o = new GameObject(name);
        o.transform.parent = parent;
        o.SetActive(active);
        return o;
    }

    private static GameObject MakeSprite(string name, Vector3 at, Transform parent = null)
    {
        GameObject o = Make(name, parent);
        o.transform.position = at;
        o.AddComponent<SpriteRenderer>();
        return o;
    }

    private static Text MakeText(string name, Transform parent, string text = "")
    {
        Text t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    private static Button MakeButton(string name, Transform parent, UnityAction onClick, string label = null)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        // A null label makes no child text, while any other string, empty included, makes a child
        // named after the button plus "Label".
        if (label != null) MakeText(name + "Label", button.transform, label);
        return button;
    }

    private static Slider MakeSlider(string name, Transform parent, float min, float max, UnityAction<float> onChange)
    {
        Slider slider = Make(name, parent).AddComponent<Slider>();
        (slider.minValue, slider.maxValue) = (min, max);
        // The listener is added after the range is set, so setting the range here does not call
        // it.
        slider.onValueChanged.AddListener(onChange);
        return slider;
    }

    private static UnityEvent Event(params UnityAction[] calls)
    {
        UnityEvent e = new UnityEvent();
        // Listeners are added in argument order, and that is the order a single invoke runs them.
        foreach (UnityAction call in calls) e.AddListener(call);
        return e;
    }
}
