using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Launches the host's own main scene with a seeded Random and a prefs file of its own, captures what the
/// game prints, and fails a test whose game logged an error.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "gunmerge-" + Guid.NewGuid() + ".json");

    protected GameTest()
    {
        Console.SetOut(output);
    }

    protected string Output { get { return output.ToString(); } }

    protected void Launch(Action<string> savedBefore = null)
    {
        if (savedBefore != null)
        {
            PlayerPrefs.path = prefsFile;
            PlayerPrefs.DeleteAll();
            savedBefore(prefsFile);
            PlayerPrefs.Save();
        }
        Host.Launch(prefsFile, 1);
    }

    /// <summary>A save left by an earlier session that finished the tutorial.</summary>
    protected static void AfterTutorial(string slots, string levels)
    {
        PlayerPrefs.SetInt("isNoviceGuide", 0);
        PlayerPrefs.SetString("haveItemPosStr", slots);
        PlayerPrefs.SetString("haveItemLevelStr", levels);
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands) Host.Run(command);
    }

    /// <summary>Runs frames until the condition holds, at most the given seconds.</summary>
    protected static bool Until(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds; t += Engine.step)
        {
            if (condition()) return true;
            Engine.Frame();
        }
        return condition();
    }

    protected static GameObject Scene(string path)
    {
        return Engine.Objects(true).First(g => Host.PathOf(g) == path);
    }

    protected static GameObject Named(string name)
    {
        return Engine.Objects(true).First(g => g.name == name);
    }

    protected static GameData Data { get { return GameData.Instance; } }
    protected static Player Enemy { get { return GameManager.instance.playerManager.GetPlayer(Player.PlayerType.ENEMY); } }
    protected static Player Self { get { return GameManager.instance.playerManager.GetPlayer(Player.PlayerType.SELF); } }

    protected static bool ResultsShown() { return GameManager.instance.result_UI.activeSelf; }

    protected static void HoldEnemyFire()
    {
        Run("click TestTools.ChangeValue 100", "click TestTools.ChangeEnemyShootTime");
    }

    /// <summary>Starts a duel from the duel button and waits for the camera's event that opens fire.</summary>
    protected static void StartDuel()
    {
        Run("click GameManager.GameStart");
        Assert.True(Until(() => GameManager.instance.isGameStarted, 3));
    }

    /// <summary>Taps at a height of the enemy (80 head, 25 body, 45 hand, -40 leg) as the crosshair drifts there.</summary>
    protected static void TapAt(float height)
    {
        MainScene.Crosshair.localPosition = new Vector3(0, height, 0);
        Run("tap", "wait 0.45");
    }

    protected static void TapUntil(Func<bool> done, int taps = 60)
    {
        for (int i = 0; i < taps && !done(); i++) TapAt(25);
        Assert.True(done());
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefsFile);
        Assert.DoesNotContain("Error:", Output);
    }
}
