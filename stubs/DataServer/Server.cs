// Stand-in for the radar data server: PUB of heartbeat, status and the input file's messages, video PUB of
// image frames, and the ROUTER that prints the viewer's commands and answers the ones it waits on.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DataSpace;
using NetMQ;
using NetMQ.Sockets;
using Newtonsoft.Json.Linq;

namespace DataServer
{
    /// <summary>
    /// One message of the input file, its payload already encoded.
    /// </summary>
    public class FeedMessage
    {
        public string Topic;
        public byte[] Payload;
        public int FrameId; // dataFrame.id of an S2C_ResponseFramesData message
    }

    public class ServerOptions
    {
        public string Input;
        public double Rate = 10;
        public bool Once;
        public ushort CmdPort = 44444; // ManageData._port_Command
        public ushort VideoPort = 6666; // ManageData._port_Camera
        public int Mode = 1;
        public string Bind = "127.0.0.1";
        public int DataPort = 5556; // zmqclient subscribes to 5556
    }

    public class Server
    {
        readonly ServerOptions options;
        readonly List<FeedMessage> messages;
        readonly List<int> frames; // indexes in messages of the S2C_ResponseFramesData messages
        Thread thread;
        Exception failure;
        volatile bool running;
        int mode;
        int heart;
        int cursor;
        bool paused;
        LabelConfig labelConfig;

        /// <summary>
        /// Written for every command received: topic and payload as JSON.
        /// </summary>
        public Action<string> Log = Console.WriteLine;

        public Server(ServerOptions options, List<FeedMessage> messages)
        {
            this.options = options;
            this.messages = messages;
            mode = options.Mode;
            frames = Enumerable.Range(0, messages.Count).Where(i => messages[i].Topic == "S2C_ResponseFramesData").ToList();
        }

        /// <summary>
        /// Reads an input file: a JSON array of {"topic": ..., "value": {...}}.
        /// </summary>
        public static List<FeedMessage> Load(string path)
        {
            return Load(JArray.Parse(File.ReadAllText(path)));
        }

        public static List<FeedMessage> Load(JArray items)
        {
            List<FeedMessage> list = new List<FeedMessage>();
            foreach (JToken item in items)
            {
                string topic = (string)item["topic"];
                JToken value = item["value"];
                int frameId = 0;
                if (topic == "S2C_ResponseFramesData" && value?["dataFrame"]?["id"] != null)
                {
                    frameId = (int)value["dataFrame"]["id"];
                }
                list.Add(new FeedMessage { Topic = topic, Payload = Wire.Encode(topic, value), FrameId = frameId });
            }
            return list;
        }

        public void Start()
        {
            running = true;
            ManualResetEvent bound = new ManualResetEvent(false);
            failure = null;
            thread = new Thread(() =>
            {
                try
                {
                    Run(bound);
                }
                catch (Exception ex)
                {
                    failure = ex;
                    bound.Set();
                }
            });
            thread.IsBackground = true;
            thread.Start();
            bound.WaitOne();
            if (failure != null)
            {
                throw failure;
            }
        }

        public void Stop()
        {
            running = false;
            thread?.Join();
        }

        /// <summary>
        /// Until Stop, or until the server fails (then rethrows why).
        /// </summary>
        public void Wait()
        {
            thread?.Join();
            if (failure != null)
            {
                throw failure;
            }
        }

        void Run(ManualResetEvent bound)
        {
            AsyncIO.ForceDotNet.Force();
            using (PublisherSocket publisher = new PublisherSocket())
            using (PublisherSocket video = new PublisherSocket())
            using (RouterSocket router = new RouterSocket())
            {
                publisher.Options.Linger = TimeSpan.Zero;
                video.Options.Linger = TimeSpan.Zero;
                router.Options.Linger = TimeSpan.Zero;
                publisher.Bind(string.Format("tcp://{0}:{1}", options.Bind, options.DataPort));
                video.Bind(string.Format("tcp://{0}:{1}", options.Bind, options.VideoPort));
                router.Bind(string.Format("tcp://{0}:{1}", options.Bind, options.CmdPort));
                bound.Set();

                Stopwatch clock = Stopwatch.StartNew();
                double interval = 1000.0 / options.Rate;
                double nextHeart = 0, nextMessage = 0;
                NetMQMessage command = new NetMQMessage();
                while (running)
                {
                    if (router.TryReceiveMultipartMessage(TimeSpan.FromMilliseconds(2), ref command))
                    {
                        // DEALER -> ROUTER: [identity, topic, payload]
                        if (command.FrameCount >= 3)
                        {
                            string topic = command[1].ConvertToString();
                            byte[] payload = command[2].ToByteArray();
                            Log(topic + " " + Wire.Describe(topic, payload));
                            Answer(topic, payload, publisher);
                        }
                    }
                    double now = clock.Elapsed.TotalMilliseconds;
                    if (now >= nextHeart)
                    {
                        Send(publisher, "S2C_Heart", DataParser.StructToBytes(new OnHeart { heartdata = heart++ }));
                        SendStatus(publisher);
                        nextHeart += 1000;
                    }
                    if (now >= nextMessage)
                    {
                        nextMessage = Math.Max(nextMessage + interval, now);
                        if (!paused && messages.Count > 0)
                        {
                            if (cursor >= messages.Count && !options.Once)
                            {
                                cursor = 0;
                            }
                            if (cursor < messages.Count)
                            {
                                Publish(messages[cursor++], publisher, video);
                            }
                        }
                    }
                }
            }
        }

        static void Send(PublisherSocket socket, string topic, byte[] payload)
        {
            socket.SendMoreFrame(topic).SendFrame(payload);
        }

        static void Publish(FeedMessage message, PublisherSocket publisher, PublisherSocket video)
        {
            Send(message.Topic == Wire.ImageTopic ? video : publisher, message.Topic, message.Payload);
        }

        void SendStatus(PublisherSocket publisher)
        {
            SysStatus status = new SysStatus
            {
                mode = mode,
                cmdPort = options.CmdPort,
                dataPort = (ushort)options.DataPort,
                videoPort = options.VideoPort,
            };
            Send(publisher, "S2C_ResponseStatus", DataParser.StructToBytes(status));
        }

        FrameCount Count()
        {
            return new FrameCount
            {
                readFinish = true,
                readCount = frames.Count,
                frameStartIndex = frames.Count > 0 ? messages[frames[0]].FrameId : 0,
                frameCount = frames.Count,
            };
        }

        /// <summary>
        /// The frame message of that dataFrame.id, else the Nth frame from frameStartIndex (clamped); -1 if none.
        /// </summary>
        int FindFrame(int id)
        {
            if (frames.Count == 0)
            {
                return -1;
            }
            foreach (int i in frames)
            {
                if (messages[i].FrameId == id)
                {
                    return i;
                }
            }
            int n = Math.Max(0, Math.Min(frames.Count - 1, id - Count().frameStartIndex));
            return frames[n];
        }

        /// <summary>
        /// The answers the viewer waits for; the viewer's DEALER never reads, so every answer goes out on the PUB.
        /// </summary>
        void Answer(string topic, byte[] payload, PublisherSocket publisher)
        {
            object request = Wire.Decode(topic, payload);
            switch (request)
            {
                case SysStatus status when topic == "C2S_RequestStatus":
                    mode = status.mode;
                    SendStatus(publisher);
                    break;
                case RequestPathFiles _ when topic == "C2S_RequestPathFiles":
                    Send(publisher, "S2C_ResponsePathFiles", DataParser.StructToBytes(new ResponsePathFiles()));
                    Send(publisher, "S2C_ResponseFrameCount", DataParser.StructToBytes(Count()));
                    Send(publisher, "S2C_SingleFileInfoData", DataParser.StructToBytes(FileList()));
                    break;
                case FrameCount _ when topic == "C2S_RequestFrameCount":
                    Send(publisher, "S2C_ResponseFrameCount", DataParser.StructToBytes(Count()));
                    break;
                case RequestFramesCurrent current:
                    SendFrame(current.frameIndex, publisher);
                    break;
                case PlayBackStatus playBack:
                    // BackStatus 1 play from StartFrameID, 2 pause, 3 show StartFrameID + StepValue and hold.
                    if (playBack.BackStatus == 1)
                    {
                        int at = FindFrame(playBack.StartFrameID);
                        cursor = at < 0 ? cursor : at;
                        paused = false;
                    }
                    else if (playBack.BackStatus == 2)
                    {
                        paused = true;
                    }
                    else if (playBack.BackStatus == 3)
                    {
                        paused = true;
                        SendFrame(playBack.StartFrameID + playBack.StepValue, publisher);
                    }
                    break;
                case Recorder recorder:
                    Send(publisher, "S2C_ResponseRecorderStatus", DataParser.StructToBytes(recorder));
                    break;
                case FillBackStartCommand fillBack:
                    FillBackResponsePathFiles response = new FillBackResponsePathFiles
                    {
                        fileState = 0,
                        frameStart = fillBack.frameStart,
                        frameEnd = fillBack.frameEnd,
                        radarIdStart = fillBack.radarIdStart,
                        radarIdEnd = fillBack.radarIdEnd,
                    };
                    Send(publisher, "S2C_FillBackResponsePathFiles", DataParser.StructToBytes(response));
                    break;
                case LabelConfig label:
                    labelConfig = label;
                    Send(publisher, "S2C_LabelConfig", DataParser.StructToBytes(labelConfig));
                    break;
            }
        }

        void SendFrame(int id, PublisherSocket publisher)
        {
            int at = FindFrame(id);
            if (at >= 0)
            {
                Send(publisher, messages[at].Topic, messages[at].Payload);
                cursor = at + 1;
            }
        }

        /// <summary>
        /// The bin list of S2C_SingleFileInfoData: the input file as one bin spanning its frames.
        /// </summary>
        SingleFileInfoArr FileList()
        {
            FrameCount count = Count();
            string name = Path.GetFileName(options.Input ?? "input");
            SingleFileInfo file = new SingleFileInfo
            {
                fileNameLen = name.Length,
                fileName = name.ToCharArray(),
                fileId = 0,
                fileBeginCamFrameId = count.frameStartIndex,
                fileEndCamFrameId = count.frameStartIndex + count.frameCount - 1,
            };
            SingleFileInfoArr list = new SingleFileInfoArr { fileInfoSize = 1, fileInfo = new[] { file } };
            return (SingleFileInfoArr)Wire.Pad(list, typeof(SingleFileInfoArr));
        }
    }
}
