/*
 * Plays the game headlessly through typed commands and checks the printed screen, object states
 * and the shared Player, Army and Driver statics. Each test starts from the constructor: a new
 * prefs file, registered scenes and scene 0 loaded. Play then feeds commands such as press, click
 * x y, slide, key, wait and show to Program.Run and joins what they print. Because that state is
 * static and shared, tests must run one at a time, which the assembly attribute enforces. Lookups
 * go by object name: Find throws when no object has the name, while Shown only answers whether an
 * active one exists.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job of the game played through the example's scenes and typed commands.</summary>
public class JobTests
{
    /// <summary>
    /// Runs before every test, so each starts at scene 0 with a fresh prefs file from
    /// GetTempFileName, and nothing saved by an earlier test carries over.
    /// </summary>
    public JobTests()
    {
        Driver.Reset();
        PlayerPrefs.path = Path.GetTempFileName();
        Scenes.Register();
        Driver.Load(0);
    }

    /// <summary>
    /// Concat enumerates the lazy Select at once, so every command has run, in order, by the time
    /// Play returns.
    /// </summary>
    private static string Play(params string[] commands) => string.Concat(commands.Select(Program.Run));
    private static GameObject Find(string name) => Driver.Objects.First(o => o.name == name);
    private static T Get<T>(string name) => Find(name).GetComponent<T>();
    /// <summary>
    /// Never throws: false both for a missing name and for an object that is inactive itself or
    /// under an inactive parent.
    /// </summary>
    private static bool Shown(string name) => Driver.Objects.Any(o => o.name == name && o.activeInHierarchy);
    /// <summary>
    /// Null whenever the Messages panel is hidden, so a test can assert Null to mean that no
    /// message is showing.
    /// </summary>
    private static string Message => Shown("Messages") ? Get<Text>("MessageText").text : null;

    /// <summary>
    /// Read fresh on each use; GetComponentsInChildren skips objects that are inactive or
    /// destroyed, so those enemies drop out of the array.
    /// </summary>
    private static Soldier[] Enemies => Army.enemyArmy.GetComponentsInChildren<Soldier>();

    /// <summary>Recruits in the tower, then attacks the first settlement.</summary>
    private static void ToBattle(params string[] inTower) =>
        Play(new[] { "press Play", "click 0 2", "show" }.Concat(inTower).Concat(new[] { "click -8 -2", "press Attack" }).ToArray());

    [Fact]
    public void PlayStartsTheOverworldWithTheStartMessage()
    {
        string screen = Play("press Play", "show");
        Assert.Contains("MessageText: The Dark Lord hungers", screen);
        Assert.Contains("HP: 100", screen);
        Assert.Contains("SkeletonCount: 0", screen);
        Assert.Contains("ThrowerCount: 0", screen);
    }

    [Fact]
    public void TheVolumeStartsAtMinus30ThenAtTheSavedValueInTheNextSceneAndRun()
    {
        Play("show");
        // -30 is the volume before anything is saved.
        Assert.True(Scenes.mixer.GetFloat("main", out float volume) && volume == -30);
        Play("slide Volume -12", "press Play", "show");
        Assert.Equal(-12, Get<Slider>("EscVolume").value);
        Play("slide EscVolume -20");
        // Simulates a new run: the driver is reset but the same prefs file is kept, so the -20 set
        // on EscVolume must come back on the menu's Volume slider and in the mixer.
        Driver.Reset();
        PlayerPrefs.path = PlayerPrefs.path;
        Driver.Load(0);
        Play("show");
        Assert.Equal(-20, Get<Slider>("Volume").value);
        Assert.True(Scenes.mixer.GetFloat("main", out volume) && volume == -20);
    }

    [Fact]
    public void QuitAndEscQuitEndTheProgram()
    {
        Play("press Quit");
        Assert.True(Driver.quit);
        // quit is a static flag that stays set, so it is cleared before the second way out is
        // checked.
        Driver.quit = false;
        Play("press Play", "key escape", "press EscQuit");
        Assert.True(Driver.quit);
    }

    [Fact]
    public void EscShowsAndHidesItsPanelAndGoesBackToTheMenuWithTheSamePlayer()
    {
        Play("press Play", "key escape");
        Assert.True(Shown("EscPanel"));
        Play("key escape");
        Assert.False(Shown("EscPanel"));
        // Five skeletons cost 10 HP; the 90 HP and the five skeletons still show after the menu
        // round trip, so going back to the menu does not start a new game.
        Play("click 0 2", "show", "slide SkeletonSlider 5", "press BuySkeletons", "key escape", "press EscMainMenu", "show");
        Assert.True(Shown("Volume"));
        string screen = Play("press Play", "show");
        Assert.Contains("HP: 90", screen);
        Assert.Contains("SkeletonCount: 5", screen);
    }

    [Fact]
    public void AMessageHidesAfterItsTimeAndANewerOneGetsItsFullTime()
    {
        Play("press Play", "wait 4");
        Assert.StartsWith("The Dark Lord hungers", Message);
        // The tower's message replaces the start message and is timed from when it appeared: still
        // up 6 s later, gone 2.5 s after that.
        Play("click 0 2", "wait 6");
        Assert.Equal(Player.player.towerMessage, Message);
        Play("wait 2.5");
        Assert.Null(Message);
    }

    [Fact]
    public void EachScenePlaysOneOfItsClipsAndALeftClickPlaysTheClick()
    {
        string screen = Play("show");
        // The pattern accepts Music1 or Music2, as each scene picks one of its clips.
        Assert.Matches("Main Camera plays Music[12]", screen);
        Assert.DoesNotContain("Click plays", screen);
        Assert.Contains("Click plays ClickSound", Play("click 5 5", "show"));
        Assert.Matches("Main Camera plays Music[12]", Play("press Play", "show"));
    }

    [Fact]
    public void AMarkerShowsItsSettlementWithAttackOnlyWhileUnlockedAndNotDefeated()
    {
        // (-8, -2) is the marker of Ashford, the first settlement; (-7, -3) is the second, still
        // locked, so its Attack stays off.
        string screen = Play("press Play", "click -8 -2", "show");
        Assert.Contains("SettlementName: Ashford", screen);
        Assert.Contains("Population: Population: 10", screen);
        Assert.Contains("Defense: Defense score: 1", screen);
        Assert.Contains("[Attack] on", screen);
        Assert.Contains("[Attack] off", Play("click -7 -3", "show"));
        screen = Play("press CloseInfo", "click -8 -2", "press Attack", "key escape", "press EscMainMenu", "press Play", "click -8 -2", "show");
        Assert.Contains("Population: Population: Sacrificed", screen);
        Assert.Contains("Defense: Defense score: Defeated.", screen);
        Assert.Contains("[Attack] off", screen);

        // ViewInfo reports a settlement index it has no info for on standard error; the writer is
        // swapped in to catch that text and put back before the asserts.
        StringWriter errors = new StringWriter();
        TextWriter stderr = Console.Error;
        Console.SetError(errors);
        Play("press CloseInfo");
        Get<SettlementManager>("SettlementManager").ViewInfo(17);
        Console.SetError(stderr);
        Assert.Contains("settlement nema info", errors.ToString());
        Assert.False(Shown("InfoPanel"));
    }

    [Fact]
    public void AttackMarksTheSettlementDefeatedUnlocksTheNextAndLoadsTheBattleOnce()
    {
        Play("press Play", "click -8 -2", "press Attack", "show");
        Assert.True(Player.player.settlements[0].defeated);
        Assert.True(Player.player.settlements[1].unlocked);
        Assert.False(Player.player.settlements[2].unlocked);
        Assert.Equal(0, Player.player.lastAttackedSettlement);
        Assert.True(Shown("EnemyArmy"));

        // Attack called directly on the already defeated Ashford must not load the battle a second
        // time, which the hidden EnemyArmy shows.
        Play("key escape", "press EscMainMenu", "press Play", "click -8 -2");
        Get<SettlementManager>("SettlementManager").Attack();
        Play("show");
        Assert.False(Shown("EnemyArmy"));
    }

    [Fact]
    public void TheMapShowsDefeatedAndLockedMarkersRuinsAndTowerStagesByWins()
    {
        Play("press Play", "click -8 -2", "press Attack", "key escape", "press EscMainMenu", "press Play");
        // Each case is a win count, the tower's animator bools expected on, and whether ruins
        // show: none at 2, defeated3 and the ruins at 3, defeated8 added at 8, defeated13 at 13.
        foreach ((int won, string stages, bool ruins) in new[] { (2, "", false), (3, "defeated3", true), (8, "defeated3, defeated8", true),
                     (13, "defeated3, defeated8, defeated13", true) })
        {
            Player.player.battlesWon = won;
            Driver.Load(1);
            string screen = Play("show");
            // Black marks the defeated marker, white the unlocked one, red the locked one; only
            // the defeated one has corruption.
            Assert.Contains("Settlement0 at (-8, -2) black", screen);
            Assert.Contains("Corruption0 at (-8, -2)", screen);
            Assert.Contains("Settlement1 at (-7, -3) white", screen);
            Assert.Contains("Settlement2 at (-6, -2) red", screen);
            Assert.DoesNotContain("Corruption1", screen);
            Assert.Equal(ruins, screen.Contains("Ruins at"));
            Assert.Equal(stages, string.Join(", ", new[] { "defeated3", "defeated8", "defeated13" }.Where(Get<Animator>("DarkTower").GetBool)));
        }
    }

    [Fact]
    public void TheTowerSellsTroopsForBloodButNeverTheLastDrop()
    {
        Play("press Play", "click 0 2", "show", "slide SkeletonSlider 5");
        Assert.Equal("Sacrifice 10 blood", Get<Text>("BuySkeletonsLabel").text);
        string screen = Play("press BuySkeletons", "show");
        Assert.Contains("HP: 90", screen);
        Assert.Contains("SkeletonCount: 5", screen);
        // After the purchase the slider is back at 0, and with 90 HP its maximum is 44: 44
        // skeletons cost 88 and leave 2, while 45 would take all 90.
        Assert.Contains("[SkeletonSlider] on 0/44", screen);
        Play("slide SkeletonSlider 100");
        Assert.Equal(44, Get<Slider>("SkeletonSlider").value);

        // GainSummon takes HP from 90 to 80; the golem purchase is then refused with a message,
        // and neither HP nor golems change.
        Play("slide GolemSlider 8", "press GainSummon", "press BuyGolems");
        Assert.Equal("Not enough blood for worthy sacrifice.", Message);
        Assert.Equal(80, Player.player.hp);
        Assert.Equal(0, Player.player.golems);
    }

    [Fact]
    public void ASpellIsGainedOnceForItsPriceAndTheTowerMessageShowsOnce()
    {
        Play("press Play", "show", "click 0 2");
        Assert.Equal(Player.player.towerMessage, Message);
        // Fireball costs 5, from 100 to 95, and its button goes off, labelled Acquired.
        string screen = Play("press GainFireball", "show");
        Assert.Contains("[GainFireball] off Acquired", screen);
        Assert.True(Player.player.unlockedFireball);
        Get<TowerUI>("TowerPanel").BuyFireball();
        Assert.Equal(95, Player.player.hp);

        // 43 skeletons cost 86 of the 95, leaving 9; RaiseDead then leaves 1, so it cost 8, and
        // Summon's button goes off while still showing its 10-blood price.
        screen = Play("slide SkeletonSlider 43", "press BuySkeletons", "press GainRaiseDead", "show");
        Assert.Equal(1, Player.player.hp);
        Assert.Contains("[GainSummon] off Gain for 10 blood", screen);
        // Nine seconds clear the earlier message; a second tower visit shows no new one.
        Play("press CloseTower", "wait 9", "click 0 2");
        Assert.Null(Message);
    }

    [Fact]
    public void TroopsArePlacedOnTheLeftHalfAndTheBattleStartsOnceAllArePlaced()
    {
        ToBattle("slide SkeletonSlider 5", "press BuySkeletons");
        // PlaceArcher with no archers bought, a click at x 3 on the right half and a repeat click
        // on the same spot end with one skeleton placed and four in reserve.
        Play("press PlaceArcher", "click 3 0", "click -2 0", "click -2 0");
        Assert.Equal(Player.player.firstBattleMessage, Message);
        Get<BattleSetUp>("BattleSetUp").SelectArcher();
        Assert.Equal(4, Player.player.skeletons);
        Assert.Single(Army.playersArmy.GetComponentsInChildren<Soldier>(), s => s.unitType == BattleSetUp.Unit.skeleton);
        Assert.True(Shown("BattleSetUp"));
        // The formation places the remaining four at once; with none left, setup closes and the
        // battle UI opens.
        Play("press Formation", "click -2 1", "show");
        Assert.Equal(0, Player.player.skeletons);
        Assert.Equal(5, Army.playersArmy.GetComponentsInChildren<Soldier>().Count(s => s.unitType == BattleSetUp.Unit.skeleton));
        Assert.False(Shown("BattleSetUp"));
        Assert.True(Shown("BattleUI"));
    }

    [Fact]
    public void AFormationIsRefusedWithFewerThanFour()
    {
        ToBattle("slide SkeletonSlider 3", "press BuySkeletons");
        // With three skeletons the formation toggle stays off, so the click places a single
        // skeleton and two remain.
        Play("press Formation");
        Assert.False(Get<Toggle>("Formation").isOn);
        Play("click -2 1");
        Assert.Equal(2, Player.player.skeletons);
    }

    [Fact]
    public void WinningReturnsTheSurvivorsAndThePopulationsBloodThenTheOverworld()
    {
        ToBattle("slide SkeletonSlider 5", "press BuySkeletons", "slide GolemSlider 2", "press BuyGolems");
        Play("click -2 0", "press Formation", "click -2 1", "press PlaceGolem", "click -1 0", "click -1 -1");
        // Polls one second at a time, for at most 30 s of game time, until the win message shows.
        for (int i = 0; i < 30 && Message != "Battle Won!"; i++) Play("wait 1");
        Assert.Equal("Battle Won!", Message);
        // Counted before the scene changes, leaving out units typed nonPlayer; the same number
        // must come back as the player's skeletons plus golems.
        int survivors = Army.playersArmy.soldiers.Count(s => s.unitType != BattleSetUp.Unit.nonPlayer);
        string screen = Play("wait 3", "show");
        Assert.Contains("HP: 80", screen);
        Assert.Equal(1, Player.player.battlesWon);
        Assert.Equal(survivors, Player.player.skeletons + Player.player.golems);
        Assert.True(survivors > 0);
        Assert.Contains("Settlement0 at (-8, -2) black", screen);
    }

    [Fact]
    public void ArrowsReachTheirTargetAndTheSplashHitsOwnTroopsForAThird()
    {
        ToBattle("slide ArcherSlider 1", "press BuyArchers", "slide SkeletonSlider 1", "press BuySkeletons",
            "slide ThrowerSlider 1", "press BuyThrowers");
        Play("press PlaceThrower", "click 0 0.2", "press PlaceSkeleton", "click 0 0.5", "press PlaceArcher", "click -0.5 -1.5");
        // With every enemy paused, the damage during the next 3.2 s comes from the player's
        // thrower and archer, including what the skeleton takes.
        foreach (Soldier enemy in Enemies) enemy.state = Soldier.SoldierState.paused;
        Play("wait 3.2");
        Soldier skeleton = Army.playersArmy.soldiers.First(s => s.unitType == BattleSetUp.Unit.skeleton);
        Assert.Equal(8, skeleton.healthPoints);
        Assert.True(Get<Soldier>("Enemy1").healthPoints < 1);
        Assert.Equal(4, Get<Soldier>("Enemy2").healthPoints);
    }

    [Fact]
    public void DefeatShowsGameOverStopsTheMusicAndANewGameStartsFresh()
    {
        ToBattle();
        // With no troops bought, 30 s of waiting is enough for HP to fall below 1.
        Play("wait 30");
        Assert.True(Player.player.hp < 1);
        Assert.True(Shown("BackToMenu"));
        Assert.False(Get<AudioSource>("Main Camera").enabled);
        string screen = Play("press BackToMenu", "press Play", "show");
        Assert.Contains("HP: 100", screen);
        Assert.False(Player.player.settlements[0].defeated);
    }

    [Fact]
    public void TheSpellBarSelectsCastsChargesAndCoolsDownOnlyUnlockedSpells()
    {
        ToBattle("press GainFireball", "press GainMindRape");
        Play("press CastFireball");
        Assert.True(Shown("CastFireball") && Shown("CastMindRape"));
        Assert.False(Shown("CastRaiseDead"));
        Assert.Equal(Color.green, Get<Image>("CastFireball").color);
        Play("press CastFireball");
        Assert.Equal(Color.white, Get<Image>("CastFireball").color);
        // The third press selects again; opening and closing the escape panel keeps the selection,
        // so the click casts, taking HP from 90 after the two gains to 85.
        Play("press CastFireball", "key escape", "key escape", "click -3 3");
        Assert.Equal(85, Player.player.hp);

        // A second cast costs 5 more and starts the cooldown, so the button stops being
        // interactable.
        Play("press CastFireball", "click -3 3", "show");
        Assert.Equal(80, Player.player.hp);
        Assert.Contains("BattleHP: 80", Play("show"));
        Assert.False(Get<Button>("CastFireball").interactable);
        // Selecting spell 0 directly while it cools down lets no cast through: HP stays 80, and 3
        // s later the button is usable again.
        SpellHotbar.spellHotbar.SelectSpell(0);
        Play("click -3 3");
        Assert.Equal(80, Player.player.hp);
        Play("wait 3");
        Assert.True(Get<Button>("CastFireball").interactable);

        // At 6 HP the MindRape cast is refused: HP is unchanged, and the button stays interactable
        // because no cooldown started.
        Player.player.hp = 6;
        Play("press CastMindRape", "click -3 3");
        Assert.Equal(6, Player.player.hp);
        Assert.True(Get<Button>("CastMindRape").interactable);
    }

    [Fact]
    public void EachOfTheSixSpellsDoesItsWork()
    {
        ToBattle("press GainFireball", "press GainRaiseDead", "press GainSummon", "press GainLifeTransfer", "press GainMindRape",
            "press GainAcidRain");
        Player.player.hp = 100;
        // Speed 0 keeps every enemy where it stands, so each area spell below hits a fixed set of
        // enemies.
        foreach (Soldier enemy in Enemies) enemy.speed = 0;
        new GameObject("Rock").AddComponent<CircleCollider2D>().radius = 10;
        Play("press CastMindRape", "click 2 0");
        Assert.Equal(new[] { "Enemy1", "Enemy2", "Enemy4" }, Enemies.Where(e => e.state == Soldier.SoldierState.paused).Select(e => e.gameObject.name));
        Play("press CastFireball", "click 2 1");
        Assert.Equal(new[] { "Enemy0", "Enemy1" }, Enemies.Where(e => e.healthPoints < 1).Select(e => e.gameObject.name));
        // One zombie appears and Enemy1 leaves the enemy list, while dead Enemy0 stays in it; the
        // gains and casts so far have left HP at 81.
        Play("press CastRaiseDead", "click 2 0");
        Assert.Single(Army.playersArmy.soldiers, s => s.unitType == BattleSetUp.Unit.zombie);
        Assert.Equal(new[] { "Enemy0", "Enemy2", "Enemy3", "Enemy4" }, Enemies.Select(e => e.gameObject.name));
        Assert.Equal(81, Player.player.hp);
        // By 3.1 s the pause on Enemy2 has worn off, while Enemy1, no longer among the enemies,
        // stays paused.
        Play("wait 3.1");
        Assert.Equal(Soldier.SoldierState.paused, Get<Soldier>("Enemy1").state);
        Assert.Equal(Soldier.SoldierState.moving, Get<Soldier>("Enemy2").state);

        Play("press CastSummon", "click -4 0");
        Assert.Equal(5, Army.playersArmy.soldiers.Count(s => s.gameObject.name == "Ghost(Clone)"));
        // Life transfer brings each of the five ghosts to 10 HP and costs 16, from 81 to 65.
        Play("press CastLifeTransfer", "click -4 0");
        Assert.All(Army.playersArmy.soldiers.Where(s => s.gameObject.name == "Ghost(Clone)"), g => Assert.Equal(10, g.healthPoints));
        Assert.Equal(65, Player.player.hp);
        // Acid rain leaves Enemy3 at 6 at once, then at 2 one second later, so it keeps hurting
        // over time.
        Play("press CastAcidRain", "click 2 -1.5");
        Assert.Equal(6, Get<Soldier>("Enemy3").healthPoints);
        Play("wait 1");
        Assert.Equal(2, Get<Soldier>("Enemy3").healthPoints);
    }

    [Fact]
    public void SeventeenWinsShowVictoryAndStopTheMusic()
    {
        // 16 wins show no victory; 17 show it, and the camera then plays no music.
        Play("press Play");
        Player.player.battlesWon = 16;
        Driver.Load(1);
        Assert.DoesNotContain("Victory", Play("show"));
        Player.player.battlesWon = 17;
        Driver.Load(1);
        string screen = Play("show");
        Assert.Contains("Victory: Victory!", screen);
        Assert.DoesNotContain("Main Camera plays", screen);
    }
}
