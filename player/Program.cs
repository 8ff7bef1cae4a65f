// The start: builds the viewer's scene, then runs frames at about 30 a second and applies the
// commands typed on standard input, one a line, at the next frame (see Commands).
// Options: --streaming-assets DIR reads the data files from DIR instead of StreamingAssets beside the exe;
// --open-file PATH is what the file dialog's stand-in (stubs/Native/Comdlg32.c) answers when a recording is opened.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
    const float FrameTime = 1f / 30f;

    public static int Main(string[] args)
    {
        Console.OutputEncoding = new UTF8Encoding(false);
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--streaming-assets")
            {
                Application.SetStreamingAssetsPath(args[i + 1]);
            }
            if (args[i] == "--open-file")
            {
                Environment.SetEnvironmentVariable("RADARVIEWER_OPEN_FILE", args[i + 1]);
            }
        }
        Scene.Build();
        Console.WriteLine("[player] scene up; commands: click, call, set, submit, key, mouse, wait, dump, quit");

        var lines = new ConcurrentQueue<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Enqueue(line);
            }
            lines.Enqueue("quit");
        });
        reader.IsBackground = true;
        reader.Start();

        var clock = Stopwatch.StartNew();
        double resume = 0;
        int frame = 0;
        bool quit = false;
        while (!quit)
        {
            double start = clock.Elapsed.TotalSeconds;
            if (start >= resume && lines.TryDequeue(out string command))
            {
                quit = Commands.Run(command, out double wait);
                resume = start + wait;
            }
            Engine.Frame(FrameTime);
            Commands.StartupStatus(++frame);
            int sleep = (int)((start + FrameTime - clock.Elapsed.TotalSeconds) * 1000);
            if (sleep > 0)
            {
                Thread.Sleep(sleep);
            }
        }
        Engine.Quit();
        Console.WriteLine("[player] quit");
        Environment.Exit(0);
        return 0;
    }
}
