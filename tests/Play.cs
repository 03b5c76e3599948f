/*
 * Starts the game for a test the way the start does: a fresh data folder, a reset host and sign-in,
 * then the scene built from the game's classes (or the late stage set's). Restart keeps the save,
 * as a player reopening the game. A test fails on any exception the game's callbacks threw.
 */
using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    protected Play()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid()));
        AlsaVo.User.language = "English"; // the texts the tests expect, whatever the machine's language
        Restart();
    }

    protected static void Restart(bool hellspital = false)
    {
        Host.Reset();
        PlayGamesPlatform.Reset();
        AlsaVo.CommonError.Reset();
        JoystickController.vector = Vector2.zero;
        JoystickController.moveSpeed = 0;
        GameScene.Build(hellspital);
    }

    /// <summary>One typed host act, as in the start.</summary>
    protected static string Act(string line) => Program.Execute(line);

    protected static string Text(string name) => Host.Find(name).GetComponent<UnityEngine.UI.Text>().text;

    public virtual void Dispose()
    {
        Assert.Empty(Host.Exceptions);
    }
}
