// Stand-in for the radar data server: the wire forms. Topic -> struct maps, JSON -> DataSpace struct -> bytes
// (through the viewer's own DataParser), protobuf JSON -> protobuf bytes, image frames, and C2S payload -> JSON.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using DataSpace;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DataServer
{
    public static class Wire
    {
        public const string ImageTopic = "S2C_ResponseFramesImage";
        public const string RoadBoundTopic = "RoadBound";

        /// <summary>
        /// S2C topic -> the DataSpace struct zmqclient reads it as (the pairs of zmqclient's actions table).
        /// </summary>
        public static readonly Dictionary<string, Type> TopicStructs = new Dictionary<string, Type>
        {
            { "S2C_Heart", typeof(OnHeart) },
            { "S2C_ResponseStatus", typeof(SysStatus) },
            { "S2C_ResponsePathFiles", typeof(ResponsePathFiles) },
            { "S2C_ResponseFrameCount", typeof(FrameCount) },
            { "S2C_ResponseFramesData", typeof(ResponseFramesData) },
            { "S2C_ResponseFramesFreeSpace", typeof(FreeSpaceData) },
            { "S2C_ResponseRecorderStatus", typeof(Recorder) },
            { "S2C_ResponseFramesFreeSpaceObstacles", typeof(FreeSpaceObstacles) },
            { "S2C_RadarPacketCount", typeof(RadarPacketCount) },
            { "S2C_RadarSystemData", typeof(RadarSystemData) },
            { "S2C_ResponseGuardRails", typeof(GuardRailList) },
            { "S2C_FillBackResponsePathFiles", typeof(FillBackResponsePathFiles) },
            { "S2C_RadarAccuPoint", typeof(AccuPointDataFrame) },
            { "S2C_LabelConfig", typeof(LabelConfig) },
            { "S2C_BinFileName", typeof(RequestPathFiles) },
            { "S2C_SingleFileInfoData", typeof(SingleFileInfoArr) },
            { "S2C_GhostPointCloud", typeof(MultipleGhostPointCloud) },
            { "S2C_OcclusionFreeSpace", typeof(OcclusionFreeSpace) },
            { "S2C_DataMonitItemStatus", typeof(MonitItemAbnormal) },
            { "S2C_AllEdit_Data_Collection", typeof(AllEdit_Data_Collection) },
            { "S2C_TosOutputData", typeof(All_RoadData) },
            { "S2C_Radar_System_Data_T", typeof(system_data_t) },
        };

        /// <summary>
        /// Protobuf topics -> the Simulation.Data message zmqclient deserialises.
        /// </summary>
        public static readonly Dictionary<string, MessageDescriptor> ProtoTopics = new Dictionary<string, MessageDescriptor>
        {
            { "RoadLaneData", Simulation.Data.FrameData.Descriptor },
            { "PointV3Data", Simulation.Data.PointCloudV3Data.Descriptor },
            { "VehicleInfoData", Simulation.Data.VehicleInfo.Descriptor },
            { "TrafficLightData", Simulation.Data.TrafficLightInfo.Descriptor },
        };

        /// <summary>
        /// C2S topic -> the struct SendDataMethod sends on it. C2S_RequestLabel also carries plain UTF-8 text.
        /// </summary>
        public static readonly Dictionary<string, Type> CommandStructs = new Dictionary<string, Type>
        {
            { "C2S_ClipDataSavePath", typeof(RequestPathFiles) },
            { "C2S_RequestFeatureCommand", typeof(RequestFeatureCommand) },
            { "C2S_PlayRate", typeof(PlayRate) },
            { "C2S_FillBackStartCommand", typeof(FillBackStartCommand) },
            { "C2S_KeyValueStatus", typeof(KeyValueStatus) },
            { "C2S_RequestPageStatus", typeof(RequestPageStatus) },
            { "C2S_PlayBackSectionData", typeof(PlayBackSectionData) },
            { "C2S_RequestPlayBackStatus", typeof(PlayBackStatus) },
            { "C2S_RequestLabel", typeof(LabelConfig) },
            { "C2S_RequestStatus", typeof(SysStatus) },
            { "C2S_RequestPathFiles", typeof(RequestPathFiles) },
            { "C2S_RequestSinglePathFiles", typeof(SingleFileInfo) },
            { "C2S_RequestFrameCount", typeof(FrameCount) },
            { "C2S_RequestFramesCurrent", typeof(RequestFramesCurrent) },
            { "C2S_RequestRecorderStatus", typeof(Recorder) },
        };

        static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            Converters = { new CharArrayConverter() },
        });

        /// <summary>
        /// JSON -> struct of that type, every ByValArray padded to its SizeConst.
        /// </summary>
        public static object FillStruct(Type type, JToken value)
        {
            object boxed = value == null || value.Type == JTokenType.Null ? Activator.CreateInstance(type) : value.ToObject(type, serializer);
            return Pad(boxed, type);
        }

        /// <summary>
        /// Pads the fixed arrays ([MarshalAs(ByValArray, SizeConst = n)]) of a boxed struct to n elements, in
        /// nested structs and arrays of structs too, so Marshal can lay it out.
        /// </summary>
        public static object Pad(object boxed, Type type)
        {
            if (!NeedsPadding(type))
            {
                return boxed ?? Activator.CreateInstance(type);
            }
            if (boxed == null)
            {
                boxed = Activator.CreateInstance(type);
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                MarshalAsAttribute marshalAs = field.GetCustomAttribute<MarshalAsAttribute>();
                if (field.FieldType.IsArray && marshalAs != null && marshalAs.Value == UnmanagedType.ByValArray)
                {
                    Type element = field.FieldType.GetElementType();
                    Array given = (Array)field.GetValue(boxed);
                    Array padded = Array.CreateInstance(element, marshalAs.SizeConst);
                    bool padElements = NeedsPadding(element);
                    for (int i = 0; i < padded.Length; i++)
                    {
                        object item = given != null && i < given.Length ? given.GetValue(i) : null;
                        if (padElements)
                        {
                            item = Pad(item, element);
                        }
                        if (item != null)
                        {
                            padded.SetValue(item, i);
                        }
                    }
                    field.SetValue(boxed, padded);
                }
                else if (NeedsPadding(field.FieldType))
                {
                    field.SetValue(boxed, Pad(field.GetValue(boxed), field.FieldType));
                }
            }
            return boxed;
        }

        static readonly Dictionary<Type, bool> needsPadding = new Dictionary<Type, bool>();

        /// <summary>
        /// True for a struct that holds a ByValArray somewhere inside it.
        /// </summary>
        static bool NeedsPadding(Type type)
        {
            if (!type.IsValueType || type.IsPrimitive || type.IsEnum)
            {
                return false;
            }
            lock (needsPadding)
            {
                if (needsPadding.TryGetValue(type, out bool known))
                {
                    return known;
                }
                needsPadding[type] = false;
            }
            bool result = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(f =>
            {
                MarshalAsAttribute marshalAs = f.GetCustomAttribute<MarshalAsAttribute>();
                return (f.FieldType.IsArray && marshalAs != null && marshalAs.Value == UnmanagedType.ByValArray) || NeedsPadding(f.FieldType);
            });
            lock (needsPadding)
            {
                needsPadding[type] = result;
            }
            return result;
        }

        /// <summary>
        /// The payload of one input message: DataSpace struct topics through DataParser.StructToBytes, protobuf
        /// topics as protobuf bytes, RoadBound as the encoded image (PNG/JPEG, base64 in "image") FeatureSimBound loads, image frames as ImageFrame lays them out.
        /// </summary>
        public static byte[] Encode(string topic, JToken value)
        {
            if (TopicStructs.TryGetValue(topic, out Type type))
            {
                byte[] bytes = DataParser.StructToBytes(FillStruct(type, value));
                if (bytes == null)
                {
                    throw new InvalidOperationException("DataParser.StructToBytes could not marshal " + type.Name + " for " + topic);
                }
                return bytes;
            }
            if (ProtoTopics.TryGetValue(topic, out MessageDescriptor descriptor))
            {
                string json = value == null ? "{}" : value.ToString(Formatting.None);
                return JsonParser.Default.Parse(json, descriptor).ToByteArray();
            }
            if (topic == ImageTopic)
            {
                return ImageFrame(value);
            }
            if (topic == RoadBoundTopic)
            {
                return Convert.FromBase64String((string)value["image"]);
            }
            throw new ArgumentException("unknown topic " + topic);
        }

        /// <summary>
        /// One video-port frame as zmqclient copies it: the head of DataSpace.ImageData (int id, double
        /// nTimestamp: 16 bytes with the padding) followed by width*height RGB bytes.
        /// Plain form: {"id": 1, "timestamp": 0.1, "width": 720, "height": 540, "fill": [r, g, b]}.
        /// </summary>
        public static byte[] ImageFrame(JToken value)
        {
            int head = (int)Marshal.OffsetOf(typeof(ImageData), "imageFrameData");
            byte[] pixels = Pixels(value, 720, 540);
            byte[] frame = new byte[head + pixels.Length];
            int id = value?["id"] != null ? (int)value["id"] : 0;
            double timestamp = value?["timestamp"] != null ? (double)value["timestamp"] : 0;
            BitConverter.GetBytes(id).CopyTo(frame, (int)Marshal.OffsetOf(typeof(ImageData), "id"));
            BitConverter.GetBytes(timestamp).CopyTo(frame, (int)Marshal.OffsetOf(typeof(ImageData), "nTimestamp"));
            pixels.CopyTo(frame, head);
            return frame;
        }

        static byte[] Pixels(JToken value, int width, int height)
        {
            if (value?["width"] != null)
            {
                width = (int)value["width"];
            }
            if (value?["height"] != null)
            {
                height = (int)value["height"];
            }
            byte[] fill = value?["fill"] != null ? value["fill"].Select(c => (byte)(int)c).ToArray() : new byte[] { 0, 0, 0 };
            byte[] pixels = new byte[width * height * 3];
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = fill[i % 3];
            }
            return pixels;
        }

        /// <summary>
        /// A C2S payload as JSON: the struct SendDataMethod sends on that topic when the size matches, the text
        /// of a C2S_RequestLabel label, else its length and hex.
        /// </summary>
        public static string Describe(string topic, byte[] payload)
        {
            object value = Decode(topic, payload);
            if (value != null)
            {
                return JsonConvert.SerializeObject(value, new CharArrayConverter());
            }
            if (topic == "C2S_RequestLabel")
            {
                return JsonConvert.SerializeObject(Encoding.UTF8.GetString(payload));
            }
            return string.Format("{0} bytes: {1}", payload.Length, BitConverter.ToString(payload.Take(64).ToArray()).Replace("-", ""));
        }

        /// <summary>
        /// A C2S payload as the struct of its topic (DataParser.TransferDataRead), or null if the topic is
        /// unknown or the size does not match.
        /// </summary>
        public static object Decode(string topic, byte[] payload)
        {
            if (!CommandStructs.TryGetValue(topic, out Type type) || payload == null || Marshal.SizeOf(type) != payload.Length)
            {
                return null;
            }
            return DataParser.TransferDataRead<object>(Activator.CreateInstance(type), payload);
        }

        /// <summary>
        /// char[] fields (ByValArray of chars) as JSON strings, cut at the first NUL.
        /// </summary>
        class CharArrayConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(char[]);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                if (reader.TokenType == JsonToken.String)
                {
                    return ((string)reader.Value).ToCharArray();
                }
                return JArray.Load(reader).Select(c => (char)c).ToArray();
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                string text = new string((char[])value);
                int end = text.IndexOf('\0');
                writer.WriteValue(end < 0 ? text : text.Substring(0, end));
            }
        }
    }
}
