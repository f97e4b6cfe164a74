/*
 * Writes a small scml file and two of its three images into a new temp folder, then runs
 * Program.Import with the console captured. The output must hold one loader line per listed file,
 * in folder order and including the missing one, followed by one line per entity.
 */
using System.IO;
using Xunit;

public class SpriterImportTests
{
    [Fact]
    public void Import_LoadsEachFileThroughTheHooksLoader_AndReportsEachEntity()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(folder, "head.png"), "");
        File.WriteAllText(Path.Combine(folder, "body.png"), "");
        string scml = Path.Combine(folder, "hero.scml");
        File.WriteAllText(scml, "<spriter_data><folder id=\"0\"><file name=\"head.png\"/><file name=\"body.png\"/>"
            + "<file name=\"missing.png\"/></folder><entity name=\"Hero\"/><entity name=\"Villain\"/></spriter_data>");

        string output = TestScene.Capture(() => Program.Import(scml));

        // TrimEnd drops the final newline so that the split yields exactly these five lines.
        Assert.Equal(new[]
        {
            "CustomContentLoader.Load " + Path.Combine(folder, "head.png"),
            "CustomContentLoader.Load " + Path.Combine(folder, "body.png"),
            "CustomContentLoader.Load " + Path.Combine(folder, "missing.png"),
            "Imported Entity: Hero",
            "Imported Entity: Villain",
        }, output.TrimEnd().Split('\n'));
    }
}
