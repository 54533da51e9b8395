/*
 * Plays whole duels through the host's commands and checks game state, screen text and the
 * analytics lines the game prints. Each test launches a fresh game and mostly delays the enemy's
 * shot with HoldEnemyFire. It then starts a duel and shoots with TapAt, which puts the crosshair
 * at a height and waits 0.45 s. Until and TapUntil step frames so timers and animations finish
 * between checks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The duel: stages of three enemies, hits by body part, losses, the cow, the way back.</summary>
public class DuelTests : GameTest
{
    [Fact]
    public void WinningAgainstThreeEnemiesWithTheBossThirdPaysAndAdvancesTheStage()
    {
        Launch();
        HoldEnemyFire();
        StartDuel();
        Assert.Single(Engine.Objects(), g => g.transform.parent && g.transform.parent.name == "Scenes");
        // The magazine starts full, with six bullet icons active.
        Assert.Equal(6, Scene("Canvas/BattleUI/Bullets").transform.Cast<Transform>().Count(b => b.gameObject.activeSelf));
        Assert.Equal(Data.characterList.Find(c => c.obj.activeSelf).sprite, Scene("Canvas/BattleUI/EnemyHead").GetComponent<Image>().sprite);
        // One body shot of 94 on a stage-1 enemy leaves 6 of 100 hit points, hence the 6.00% bar
        // and the floating 94.
        TapAt(25);
        string screen = Host.Show();
        Assert.Contains("Canvas/BattleUI/PlayerHp: 100%", screen);
        Assert.Contains("Canvas/BattleUI/EnemyHp: 6.00%", screen);
        Assert.Contains("EnemyDamageText(Clone): 94", screen);

        // Each new enemy replays the opening, so the test waits for isGameStarted again before
        // checking that the third enemy, index 2, is the boss.
        TapUntil(() => GameManager.instance.currentStageEnemyIndex == 2);
        Assert.True(Until(() => GameManager.instance.isGameStarted, 3));
        Assert.True(Enemy.isBoss);
        Assert.True(Scene("Canvas/BattleUI/Boss").GetComponent<Image>().enabled);
        // Clearing the boss moves the stored level to 2, while the results still name the level
        // just completed; the 225 reward is both shown and sent as an event.
        TapUntil(ResultsShown);
        Assert.Equal(2, Data.currentStageLevel);
        Assert.Contains("Canvas/Results/Level: LEVEL 1\nCOMPLETED", Host.Show());
        Assert.Contains("Canvas/Results/Reward: 225", Host.Show());
        Assert.Contains("[FB] event 胜利获得奖励 = 225", Output);
    }

    [Fact]
    public void EnemyHpGrowsWithTheStage()
    {
        Launch();
        HoldEnemyFire();
        // ChangeValue fills the test tools' value field and ChangeStageLevel applies it, giving
        // stage 3, where an enemy has 200 hit points and the next one arrives at full health.
        Run("click TestTools.ChangeValue 3", "click TestTools.ChangeStageLevel");
        StartDuel();
        Assert.Equal(200, Enemy.GetMaxHp());
        TapUntil(() => GameManager.instance.currentStageEnemyIndex == 1);
        Assert.True(Until(() => GameManager.instance.isGameStarted, 3));
        Assert.Equal(200, Enemy.GetCurrentHp());
        // Calling GameStart directly after switching to stage 10 gives the enemy 600 hit points.
        Run("click TestTools.ChangeValue 10", "click TestTools.ChangeStageLevel");
        GameManager.instance.GameStart();
        Assert.Equal(600, Enemy.GetMaxHp());
    }

    [Fact]
    public void EachBodyPartTakesItsShareOfTheGunDamageAndAHeadshotIsMarked()
    {
        Launch();
        HoldEnemyFire();
        Run("click TestTools.ChangeValue 10", "click TestTools.ChangeStageLevel");
        StartDuel();
        // Crosshair heights with expected damage at stage 10: head 188, body 94, hand 56.4 and leg
        // 37.6, that is 2, 1, 0.6 and 0.4 times a body hit, compared to three decimals.
        foreach (var (height, damage) in new[] { (80f, 188f), (25f, 94f), (45f, 56.4f), (-40f, 37.6f) })
        {
            float hp = Enemy.GetCurrentHp();
            TapAt(height);
            Assert.Equal(hp - damage, Enemy.GetCurrentHp(), 3);
            if (height == 80)
            {
                TextMesh text = Named("EnemyDamageText(Clone)").GetComponent<TextMesh>();
                Assert.Equal((Color.red.r, 200), (text.color.r, text.fontSize));
                Assert.True(text.transform.GetChild(0).gameObject.activeSelf);
            }
        }
        GameManager game = GameManager.instance;
        Assert.Equal((1, 1, 1, 1), (game.HeadHits, game.BodyHits, game.HandHits, game.LegHits));

        // A leg hit on the player costs the same 37.6 from a full 100.
        OnHit.Hit(Player.PlayerType.SELF, OnHit.OnHitModifier.LEG);
        Assert.Equal(100 - 37.6f, Self.GetCurrentHp(), 3);
    }

    [Fact]
    public void RunningOutOfBulletsShowsTheFailPanelAndTheEnemyFinishesThePlayer()
    {
        Launch();
        HoldEnemyFire();
        Run("click TestTools.ChangeValue 10", "click TestTools.ChangeStageLevel");
        StartDuel();
        float hp = Enemy.GetCurrentHp();
        // A tap at 130, above the head, misses: the enemy's health stays the same, yet a bullet is
        // spent and Bullet6 is hidden.
        TapAt(130);
        Assert.Equal(hp, Enemy.GetCurrentHp());
        Assert.False(Scene("Canvas/BattleUI/Bullets/Bullet6").activeSelf);
        Transform trail = Named("BulletRay(Clone)").transform;
        Assert.NotEqual(Self.GetGun().transform.Find("Muzzle").position, trail.position);
        // Five body shots use the remaining bullets, so the fail panel opens and the enemy then
        // kills the player.
        for (int i = 0; i < 5; i++) TapAt(25);
        Assert.True(Until(() => Scene("Canvas/FailPanel").activeSelf, 2));
        Assert.True(Until(() => Self.GetCurrentHp() == 0, 5));
        Assert.True(Until(ResultsShown, 3));
        Assert.Contains("Canvas/Results/Level: LEVEL 10\nFail", Host.Show());
        // Six shots with one miss give 5 / 6 = 83.33%, and these are the shot and miss counts sent
        // as events.
        Assert.Contains("Canvas/Results/HitRate: HIT RATE: 83.33%", Host.Show());
        Assert.Contains("[FB] event 每局开枪次数 = 6", Output);
        Assert.Contains("[FB] event 每局未击中次数 = 1", Output);
        Assert.True(!trail);
        Assert.Contains("[FB] event 失败获得奖励 = 0", Output);
        Assert.Equal(10, Data.currentStageLevel);
    }

    [Fact]
    public void DyingAfterTwoEnemiesPaysTwoThirdsOfTheReward()
    {
        Launch();
        HoldEnemyFire();
        StartDuel();
        TapUntil(() => GameManager.instance.currentStageEnemyIndex == 2);
        // An enemy shoot time of 0.1 s makes the enemy fire almost at once, so the player dies
        // facing the third enemy.
        Run("click TestTools.ChangeValue 0.1", "click TestTools.ChangeEnemyShootTime");
        Assert.True(Until(ResultsShown, 6));
        Assert.Equal(0, Self.GetCurrentHp());
        // Beating two of three enemies pays 150, two thirds of the 225 a win pays, and the stage
        // does not advance.
        Assert.Contains("Canvas/Results/Reward: 150", Host.Show());
        Assert.Equal(1, Data.currentStageLevel);
    }

    [Fact]
    public void TheCowRunsAcrossWithAWarningAndCanBeShot()
    {
        Launch();
        HoldEnemyFire();
        StartDuel();
        Image warning = Scene("Canvas/BattleUI/Warning").GetComponent<Image>();
        Assert.True(Until(() => warning.enabled, 8));
        Assert.True(MainScene.Cow.activeSelf);
        Assert.True(Until(() => !warning.enabled, 1));
        // The test waits until the cow is above y -20 and then aims at its height; the hit is
        // counted once, plays Cow_death, and the cow is deactivated within 2 s.
        Assert.True(Until(() => MainScene.Cow.transform.position.y > -20, 3));
        TapAt(MainScene.Cow.transform.position.y);
        Assert.Equal(1, GameManager.instance.CowHits);
        Assert.Equal("Cow_death", MainScene.Cow.GetComponent<Animator>().state);
        Assert.True(Until(() => !MainScene.Cow.activeSelf, 2));
    }

    [Fact]
    public void BackToTheMainPageResetsPosesCountersAndScenes()
    {
        Launch();
        HoldEnemyFire();
        StartDuel();
        TapAt(25);
        Run("click TestTools.ChangeValue 0.1", "click TestTools.ChangeEnemyShootTime");
        Assert.True(Until(ResultsShown, 6));
        Run("click GameManager.GameReset");
        GameManager game = GameManager.instance;
        // The reset puts both players back to idle and the camera back to camera_start. It also
        // zeroes the hit counters, hides every scene and restores the player's 100 health.
        Assert.Equal(("idle", "idle", "camera_start"), (Self.GetComponent<Animator>().state, Enemy.GetComponent<Animator>().state, game.mainCamera.GetComponent<Animator>().state));
        Assert.Equal((0, 0, 0), (game.BodyHits, game.HeadHits, game.CowHits));
        Assert.DoesNotContain(Engine.Objects(), g => g.transform.parent && g.transform.parent.name == "Scenes");
        Assert.True(game.StartUI.activeInHierarchy);
        Assert.Equal(100, Self.GetCurrentHp());
    }
}
