using System.Linq;
using UnityEngine;

/// <summary>
/// The start. It plays Unity's part: builds the first scene and runs the frame loop, 30 frames a
/// second. By default that is the splash, then the main screen, which is printed once its tables are
/// in. "Export" runs the export scene instead, writing its PNGs to the current folder.
/// </summary>
public static class Program
{
    const float FrameTime = 1f / 30;

    public static void Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "Export")
        {
            ExportTexture export = Scenes.BuildExport("turret_model_a", "turret_model_b");
            while (export.objects.Any(o => o.gameObject.activeSelf))
            {
                EngineLoop.Frame(FrameTime);
            }
            return;
        }

        Scenes.BuildSplash();
        while (DatabaseManager.Instance == null || !DatabaseManager.Instance.IsInited())
        {
            EngineLoop.Frame(FrameTime);
        }
        // The main screen sees the tables on the next frame.
        EngineLoop.Frame(FrameTime);

        System.Console.WriteLine("{0} loaded, tables in at {1:0.00} s", Application.loadedLevelName, Time.time);
        System.Console.WriteLine("主界面");
        System.Console.WriteLine("  出战炮塔: " + string.Join(", ", Scenes.ChapterSelect.SelectedTurrets.Select(s => s.Icon.enabled ? s.Icon.sprite.name : "空")));
        System.Console.WriteLine("  炮塔按钮: " + (Scenes.ChapterSelect.CanUnlockBadge.gameObject.activeSelf ? Scenes.ChapterSelect.CanUnlockText.text : "无标记"));
    }
}
