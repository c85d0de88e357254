using System;
using System.IO;

/// <summary>
/// The host program: plays the engine's part for the game's scripts.
/// dotnet run --project example -- [--data DIR] [--title classic] [SCENE], then commands on standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string data = null;
        string title = "";
        string scene = "update";
        for (int i = 0; i < args.Length; ++i)
        {
            if (args[i] == "--data" && i + 1 < args.Length)
            {
                data = args[++i];
            }
            else if (args[i] == "--title" && i + 1 < args.Length)
            {
                title = args[++i];
            }
            else
            {
                scene = args[i];
            }
        }
        if (data == null)
        {
            data = Host.findSources();
        }

        Host.realTime = true;
        Host.setup(Path.GetFullPath(data), Path.Combine(Path.GetTempPath(), "lgame_host"), title);
        Host.loadScene(scene);
        string line;
        while (!Host.quitting && (line = Console.ReadLine()) != null)
        {
            Host.execute(line, Console.Out);
        }
        Host.quit();
        return 0;
    }
}
