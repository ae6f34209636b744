using UnityEngine;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as examples/Host does, a quarter second a frame.
/// </summary>
static class Play
{
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineLoop.Frame(0.25f);
        }
    }

    /// <summary>
    /// A new player, from the splash to the main screen showing its tables.
    /// </summary>
    public static void ToMainScreen()
    {
        EngineLoop.Clear();
        PlayerPrefs.DeleteAll();
        Scenes.BuildSplash();
        for (int i = 0; i < 100 && (DatabaseManager.Instance == null || !DatabaseManager.Instance.IsInited()); i++)
        {
            Frames(1);
        }
        Frames(1);
    }
}
