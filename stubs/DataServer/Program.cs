// Stand-in for the radar data server: a plain console program that feeds the viewer from an input file and
// prints the commands the viewer sends.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DataServer
{
    public static class Program
    {
        const string Usage = "usage: DataServer --input FILE [--rate HZ] [--once] [--cmd-port N] [--video-port N] [--mode N] [--bind ADDRESS]";

        public static int Main(string[] args)
        {
            ServerOptions options = new ServerOptions();
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--input": options.Input = value; i++; break;
                    case "--rate": options.Rate = double.Parse(value, CultureInfo.InvariantCulture); i++; break;
                    case "--once": options.Once = true; break;
                    case "--cmd-port": options.CmdPort = ushort.Parse(value); i++; break;
                    case "--video-port": options.VideoPort = ushort.Parse(value); i++; break;
                    case "--mode": options.Mode = int.Parse(value); i++; break;
                    case "--bind": options.Bind = value; i++; break;
                    default:
                        Console.Error.WriteLine(Usage);
                        return 2;
                }
            }
            if (options.Input == null || options.Rate <= 0)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            List<FeedMessage> messages = Server.Load(options.Input);
            Server server = new Server(options, messages);
            server.Start();
            Console.WriteLine("data server stand-in: {0} messages from {1} at {2}/s{3}; PUB tcp://{4}:{5}, ROUTER :{6}, video :{7}, mode {8}",
                messages.Count, options.Input, options.Rate, options.Once ? " once" : ", looping", options.Bind, options.DataPort,
                options.CmdPort, options.VideoPort, options.Mode);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                server.Stop();
            };
            server.Wait();
            NetMQ.NetMQConfig.Cleanup(false);
            return 0;
        }
    }
}
