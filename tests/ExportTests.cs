/*
 * Runs ExportTexture over two objects inside a temporary working folder with console output
 * captured. It checks frame by frame that each object gets one 256 by 256 PNG and is hidden after
 * its capture.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ExportTests
{
    [Fact]
    public void ExportWritesOnePngPerObjectAndHidesEachAfterItsCapture()
    {
        EngineLoop.Clear();
        string folder = Directory.CreateTempSubdirectory().FullName;
        string previous = Directory.GetCurrentDirectory();
        TextWriter stdout = System.Console.Out;
        var log = new StringWriter();
        Directory.SetCurrentDirectory(folder);
        System.Console.SetOut(log);
        try
        {
            // Nothing is written on the first frame, and each later frame writes the next file, so
            // first.png lands on frame two and second.png on frame three.
            ExportTexture export = Scenes.BuildExport("first", "second");
            Play.Frames(1);
            Assert.False(File.Exists("first.png"));
            Play.Frames(1);
            Assert.True(File.Exists("first.png"));
            Assert.False(File.Exists("second.png"));
            Assert.False(export.objects[0].gameObject.activeSelf);
            Assert.True(export.objects[1].gameObject.activeSelf);
            Play.Frames(1);

            foreach (string file in new[] { "first.png", "second.png" })
            {
                var info = SixLabors.ImageSharp.Image.Identify(file);
                Assert.Equal(256, info.Width);
                Assert.Equal(256, info.Height);
            }
            Assert.False(export.objects[1].gameObject.activeSelf);
            Assert.EndsWith("finished export", log.ToString().Trim());
        }
        finally
        {
            // Restores the console and working directory even when an assertion fails, since later
            // tests use both.
            System.Console.SetOut(stdout);
            Directory.SetCurrentDirectory(previous);
        }
    }
}
