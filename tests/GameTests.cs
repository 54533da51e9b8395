/*
 * Checks the rest of the game through the same host: the tutorial's guided steps, wanted posters,
 * the test tools panel, analytics and sound output, scene presets, small visual scripts, startup,
 * animator test scripts and quitting. It ends with one plain unit test of Achievement. Most tests
 * launch, act with host commands or direct calls, then read objects, prefs or captured console
 * text. WinDuel is the shared way to finish a stage.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The tutorial, posters, test tools, analytics, sound, scene look, small behaviours, loading and quitting.</summary>
public class GameTests : GameTest
{
    /// <summary>
    /// Taps the body until the results show; TapUntil fails the test if its 60 taps are not enough.
    /// </summary>
    static void WinDuel()
    {
        HoldEnemyFire();
        StartDuel();
        TapUntil(ResultsShown);
    }

    [Fact]
    public void TutorialWalksItsSixStepsAndEnds()
    {
        Launch();
        // The tutorial highlights a step by moving that element under the guide's transform, so
        // each check reads an element's parent; the finger points 50 units below the buy button.
        Transform guide = NoviceGuide.Instance.transform;
        GameObject startUI = GameManager.instance.StartUI;
        Assert.Equal(guide, startUI.transform.parent);
        WinDuel();
        Run("click GameManager.GameReset");
        Transform buyButton = Named("BuyButton").transform;
        Assert.Equal(guide, buyButton.parent);
        Assert.Equal(buyButton.position + new Vector3(0, -50, 0), NoviceGuide.Instance.finger.position);
        Run("click UIManager.OnBuyButtonClicked");
        Assert.Equal(guide, Named("Level0").transform.parent);
        Assert.True(NoviceGuide.Instance.finger.GetComponent<Animator>().GetBool("MoveBool"));
        // Dragging between the first two slots moves the tutorial on to the level-up panel.
        Run("drag 0 1");
        Assert.Equal(guide, WeaponSystem.instance.levelUp.transform.parent);
        Run("click UIManager.onClose");
        Assert.Equal(guide, startUI.transform.parent);
        WinDuel();
        // After the second win and reset the tutorial is over: the flag is 0, the guide is
        // destroyed, and the start UI and slot label are back under Canvas and SlotLabels.
        Run("click GameManager.GameReset", "wait 0.1");
        Assert.Equal(0, Data.isNoviceGuide);
        Assert.True(!NoviceGuide.Instance);
        Assert.Equal("Canvas", startUI.transform.parent.name);
        Assert.Equal("SlotLabels", Named("Level0").transform.parent.name);
    }

    [Fact]
    public void WantedPostersShowCharactersWithTheirBountyAndBossLook()
    {
        Launch();
        bool boss = false;
        // Posters are drawn at random, so the list is redrawn up to 20 times until a boss card has
        // shown; Skip(1) leaves out the first child of Wanted.
        for (int i = 0; i < 20 && !boss; i++)
        {
            Run("click WantedSystem.SetRandomWantedList");
            foreach (Transform card in Scene("Canvas/Wanted").transform.Cast<Transform>().Skip(1))
            {
                Character character = Data.characterList.Find(c => c.name == card.Find("Name").GetComponent<Text>().text);
                Assert.Equal(character.sprite, card.Find("Photo").GetComponent<Image>().sprite);
                // Every bounty reads 225, and boss cards use the boss background and a Diamond
                // icon instead of a Coin.
                Assert.Equal("225", card.Find("Bounty").GetComponent<Text>().text);
                Assert.Equal(character.boss == 1, card.Find("BossIcon").GetComponent<Image>().enabled);
                Assert.Equal(character.boss == 1 ? "WantedPosterBoss" : "WantedPoster", card.Find("Background").GetComponent<Image>().sprite.name);
                Assert.Equal(character.boss == 1 ? "Diamond" : "Coin", card.Find("BountyIcon").GetComponent<Image>().sprite.name);
                boss |= character.boss == 1;
            }
        }
        Assert.True(boss);
    }

    [Fact]
    public void TestToolsChangeTheGameFromTheirValueField()
    {
        Launch();
        // The value field is set to 1000 once, and each button after it reads that value; it is
        // then set to 3 for AddGun, and the two flags take true as their argument.
        Run("click TestTools.ChangeValue 1000", "click TestTools.AddCoin", "click TestTools.AddDiamond", "click TestTools.AddTurboTime",
            "click TestTools.ChangeStageLevel", "click TestTools.ChangeStageEnemyCount", "click TestTools.ChangeEnemyShootTime",
            "click TestTools.ChangeSelfShootTime", "click TestTools.ChangeValue 3", "click TestTools.AddGun",
            "click TestTools.InfiniteBullet true", "click TestTools.ShowTestHpUI true", "wait 0.1");
        GameManager game = GameManager.instance;
        // Coins go from the starting 10050 to 11050 and diamonds end at 1050; the turbo range
        // allows for the 0.1 s wait.
        Assert.Equal((11050f, 1050, 1000, 1000), (Data.coins, Data.diamonds, Data.currentStageLevel, game.stageEnemyCount));
        Assert.Equal((1000f, 1000f, true), (game.enemyShootTime, game.playerShootTime, game.isInfiniteBullet));
        Assert.InRange(Data.turboTimer, 999, 1000);
        Assert.Equal(3, Data.HaveItemDictionary[1]);
        Assert.Contains("Canvas/TestTools/PlayerHP: 100/100", Host.Show());
        Run("click TestTools.DeleteAll");
        Assert.False(PlayerPrefs.HasKey("coins"));
        Assert.False(Data.isSaveData);
    }

    [Fact]
    public void AnalyticsInitialiseTheSdkAndLogEventsWithValueAndParameters()
    {
        Launch();
        Run("click UIManager.OnShopClicked", "click UIManager.OnBuyButtonClicked");
        Assert.Contains("[FB] SDK initialised", Output);
        Assert.Contains("[FB] app activated", Output);
        Assert.Contains("[FB] event 点击商店 = 0", Output);
        Assert.Contains("[FB] event 商店中购买枪支等级 = 1", Output);
        // An event line prints its name, its value and, where given, its parameters in braces.
        Assert.Contains("[FB] event 购买每级枪支数量 = 0 {1: 0, 2: 0, 3: 0", Output);
    }

    [Fact]
    public void MusicAndSoundsFollowThePlay()
    {
        Launch();
        AudioSource music = AudioManager.instance.backgoundAudio;
        Assert.Contains("(sound) Background plays main_page_bgm", Output);
        StartDuel();
        Assert.Contains("(sound) Background plays battle_bgm", Output);
        Assert.Contains("(sound) UI: button_click", Output);
        // Battle music plays above 0.29 volume; after the player's death voice it fades to 0
        // within 3 s.
        Assert.True(music.volume > 0.29f);
        TapAt(25);
        Assert.Contains("(sound) SelfGun: gun_fire", Output);
        Run("click TestTools.ChangeValue 0.1", "click TestTools.ChangeEnemyShootTime");
        Assert.True(Until(() => Output.Contains("(sound) SelfVoice: death_"), 3));
        Assert.True(Until(() => music.volume == 0, 3));
    }

    [Fact]
    public void SceneChangerKeepsOneSceneWithItsFogPreset()
    {
        Launch();
        SceneChanger changer = Scene("Scenes").GetComponent<SceneChanger>();
        // Scene 1 leaves only Canyon under the changer, with exponential fog of density 0.003 and
        // a camera background given in 0 to 255 RGB divided by 255.
        changer.ChangeScene(1);
        Assert.Equal(new[] { "Canyon" }, Engine.Objects().Where(g => g.transform.parent == changer.transform).Select(g => g.name));
        Assert.Equal((FogMode.Exponential, 0.003f), (RenderSettings.fogMode, RenderSettings.fogDensity));
        Assert.Equal(new Color(221f / 255f, 137f / 255f, 31f / 255f), Scene("Main Camera").GetComponent<Camera>().backgroundColor);
        changer.ChangeScene(0);
        // Scene 0 uses linear fog ending at 300; RandomScene shows exactly one scene and
        // HideAllScene shows none.
        Assert.Equal((FogMode.Linear, 300f), (RenderSettings.fogMode, RenderSettings.fogEndDistance));
        changer.RandomScene();
        Assert.Single(Engine.Objects(), g => g.transform.parent == changer.transform);
        changer.HideAllScene();
        Assert.DoesNotContain(Engine.Objects(), g => g.transform.parent == changer.transform);
    }

    [Fact]
    public void SmallBehavioursDoWhatTheirCodeSays()
    {
        Launch();
        AnimatedTexture animated = Scene("Billboard").GetComponent<AnimatedTexture>();
        Material material = Scene("Billboard").GetComponent<MeshRenderer>().sharedMaterial;
        // The billboard starts on Smoke_1, changes frame within 0.1 s, then disables itself within
        // a second and holds its last frame.
        string frame = material.GetTexture("_MainTex").name;
        Assert.Equal("Smoke_1", frame);
        Run("wait 0.1");
        Assert.NotEqual(frame, material.GetTexture("_MainTex").name);
        Assert.True(Until(() => !animated.enabled, 1));
        frame = material.GetTexture("_MainTex").name;
        Run("wait 0.3");
        Assert.Equal(frame, material.GetTexture("_MainTex").name);
        Run("click SpriteAnimation.PlayAnimation", "wait 0.5");
        Assert.Equal("Flash_3", Scene("Canvas/FireFlash").GetComponent<Image>().sprite.name);
        Assert.Single(Scene("Cactus").transform.Cast<Transform>(), t => t.gameObject.activeSelf);
        Assert.Equal(0, Scene("Sign").transform.localEulerAngles.x, 3);
        Transform foot = Named("Left_Leg_bone").transform;
        // The shadow follows the left leg bone, 0.062 above it.
        Assert.Equal(foot.position + new Vector3(0, 0.062f, 0), Scene("Players/Shadow").transform.position);

        HoldEnemyFire();
        StartDuel();
        // Three seconds into a duel the crosshair has drifted sideways, staying within 20 sideways
        // and 150 vertically.
        Run("wait 3");
        Vector3 aim = MainScene.Crosshair.localPosition;
        Assert.True(aim.x != 0 && Mathf.Abs(aim.x) <= 20 && Mathf.Abs(aim.y) <= 150);
        TapAt(25);
        // A hit spawns HitFX under the enemy, and it is gone 0.2 s later.
        Assert.Contains(Enemy.transform.Cast<Transform>(), t => t.name == "HitFX(Clone)");
        Run("wait 0.2");
        Assert.DoesNotContain(Enemy.transform.Cast<Transform>(), t => t.name == "HitFX(Clone)");
    }

    [Fact]
    public void LoadingSceneLoadsTheMainScene()
    {
        Launch();
        Assert.DoesNotContain(Engine.Objects(true), g => g.name == "Loading");
        Assert.Equal("GameData", Engine.Objects().First().name);
    }

    [Fact]
    public void AnimatorTestScriptsSetTheTriggerAndPrint()
    {
        Launch();
        Run("key Space");
        // Space sets TriggerNum to a value from 1 to 4 and prints it.
        int trigger = Scene("TestAnimator").GetComponent<Animator>().GetInteger("TriggerNum");
        Assert.InRange(trigger, 1, 4);
        Assert.Contains(trigger + "\n", Output);
        Run("click test_animation_event.BoolCouldRun 1");
        Assert.EndsWith("couldRun\n", Output);
        // BoolCouldRun prints couldRun at once and CounnotRun about a second later.
        Run("wait 1.1");
        Assert.EndsWith("CounnotRun\n", Output);
    }

    [Fact]
    public void EscapeOrTheEndOfInputQuitsAndWritesTheSave()
    {
        Launch();
        // Escape quits and writes the save, where coins are stored as the float 10050.
        Run("key Escape");
        Assert.True(Host.HasQuit);
        Assert.Contains("\"coins\":[\"float\",\"10050\"]", File.ReadAllText(prefsFile));
        File.Delete(prefsFile);
        // With the save deleted, Main reads its commands from standard input; once the single wait
        // runs, the input ends, Main returns 0 and the new save holds isNoviceGuide 1.
        System.Console.SetIn(new StringReader("wait 1\n"));
        Assert.Equal(0, Host.Main(new[] { "--prefs", prefsFile, "--seed", "1" }));
        Assert.Contains("\"isNoviceGuide\":[\"int\",\"1\"]", File.ReadAllText(prefsFile));
    }
}

public class AchievementTests
{
    [Fact]
    public void InitAchievementKeepsItsArgumentsAndStartsInProgress()
    {
        Achievement achievement = new Achievement();
        achievement.InitAchievement("Bounty", 1, 1000, new[] { 1, 2, 3 });
        Assert.Equal(("Bounty", 1, 1000), (achievement.title, achievement.awardType, achievement.awardNum));
        Assert.Equal(new[] { 1, 2, 3 }, achievement.enemyIdList);
        // enemyState starts with one false for each listed enemy id.
        Assert.Equal(new bool[3], achievement.enemyState);
        Assert.Equal(Achievement.AchievedState.INPROGRESS, achievement.achievedState);
    }
}
