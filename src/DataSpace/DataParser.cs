/*
 * Decodes fixed-size binary packets into structs and encodes them back, using Marshal to move
 * bytes through unmanaged memory. A tracked-object packet is read with TransferDataRead, which
 * passes the bytes to BytesToStruct. That method unmarshals only when the byte count equals
 * Marshal.SizeOf of the target struct, so each struct's declared field order and fixed array sizes
 * define the expected packet. MBR reads three raw signal bytes as bit fields, and
 * tos_parallel_laneseg_tag holds one lane segment with its two boundaries. StructToBytes goes the
 * other way, from a struct instance to a byte array.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;

namespace DataSpace
{
    //===== < New Draw Data Type TrackingBox > ==== 

    [Serializable] [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct TrackingBox
    {
        /// <summary>
        /// Under LayoutKind.Sequential, the field order and types here are the wire layout.
        /// Reordering, adding or retyping any field changes Marshal.SizeOf and shifts every later
        /// offset, so existing packets would no longer match the struct.
        /// </summary>
        public int dataType;
        //===== < New Data via updated at 5.21 > ==== 
        public Int32 moving_status;
        public Int32 ClassificationType;
        public Int32 ObjectId;
        public float CenterX;
        public float CenterY;
        public float CenterZ;
        public float Yaw;
        public float Length;
        public float Width;
        public float Height;
        public float vel;
        public float time;
        public float yawrate;
        public float heading;
        public float acceleration;

        //===== < if cannonical. for calculation > ==== 
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public Point2D[] trajectoryPoint;

        public ushort life_counter;  
        public ushort lost_counter;  
        public byte existence_prob;          
        public byte observed_status;         
        //===== < cpp 5.23 > ==== 
        public byte ghost_type;
        public sbyte RCS_dBsm;
        public byte associated_point_num;    
    

        /// <summary>
        /// ByValArray with SizeConst 3 embeds exactly three floats inline, so unmarshalling always
        /// yields three-element arrays for these edge positions.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] associated_point_edge_pos_x_m;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] associated_point_edge_pos_y_m;

        public float vel_x_mps;
        public float vel_y_mps;
        public float acc_x_mps2;
        public float acc_y_mps2;


        /// <summary>
        /// This struct is embedded by value, so its marshalled size also counts toward the packet
        /// length that BytesToStruct checks.
        /// </summary>
        public MvObjBriefReport mvObj;


        //=====< 20241023 to fix data bug >
        public bool AnyFloatIsNaN()
        {
            // The check covers the pose, size and motion scalars listed here and every trajectory
            // point. The || chain stops at the first NaN it finds.
            return (float.IsNaN(CenterX) ||
                    float.IsNaN(CenterY) ||
                    float.IsNaN(CenterZ) ||
                    float.IsNaN(Yaw) ||
                    float.IsNaN(Length) ||
                    float.IsNaN(Width) ||
                    float.IsNaN(Height) ||
                    float.IsNaN(vel) ||
                    float.IsNaN(yawrate) ||
                    float.IsNaN(heading) ||
                    float.IsNaN(acceleration)||
                    trajectoryPointIsNaN());
        } 

        public bool trajectoryPointIsNaN()
        {
            // After unmarshalling, this loop visits all twelve ByValArray entries and returns true
            // on the first point whose X or Y is NaN.
            foreach (Point2D point in trajectoryPoint)
            {
                if (float.IsNaN(point.X) || float.IsNaN(point.Y))
                    return true;
            }
            return false;
        }
    }
    //===== < Data protocol verison 3 > ==== 

    //===== < three bytes to display car signal > ==== 
    [StructLayout(LayoutKind.Explicit, Size = 3, Pack = 1)]
    public struct MBR
    {
        /// <summary>
        /// The struct is three bytes, and each property reads or writes a bit field inside them. In
        /// byte1, AAA through HHH are single bits, from the least to the most significant. In
        /// byte2, III and JJJ hold two bits each and KKK holds the top four. In byte3, MMM, NNN,
        /// PPP and ZZZ hold two bits each. Each setter clears its own bits with a mask and ORs in
        /// the masked value, so all other fields keep their bits.
        /// </summary>
        [FieldOffset(0)]
        private byte byte1;
        [FieldOffset(1)]
        private byte byte2;
        [FieldOffset(2)]
        private byte byte3;

        //===== < Define properties to access bit fields > ==== 

        public byte AAA { get { return (byte)(byte1 & 0x01); } set { byte1 = (byte)((byte1 & 0xFE) | (value & 0x01)); } }
        /// <summary>
        /// Example: if byte1 is 0xFF, setting BBB to 0 gives (0xFF &amp; 0xFD) | 0 = 0xFD, and only
        /// bit 1 changes.
        /// </summary>
        public byte BBB { get { return (byte)((byte1 >> 1) & 0x01); } set { byte1 = (byte)((byte1 & 0xFD) | ((value & 0x01) << 1)); } }
        public byte CCC { get { return (byte)((byte1 >> 2) & 0x01); } set { byte1 = (byte)((byte1 & 0xFB) | ((value & 0x01) << 2)); } }
        public byte DDD { get { return (byte)((byte1 >> 3) & 0x01); } set { byte1 = (byte)((byte1 & 0xF7) | ((value & 0x01) << 3)); } }
        public byte EEE { get { return (byte)((byte1 >> 4) & 0x01); } set { byte1 = (byte)((byte1 & 0xEF) | ((value & 0x01) << 4)); } }
        public byte FFF { get { return (byte)((byte1 >> 5) & 0x01); } set { byte1 = (byte)((byte1 & 0xDF) | ((value & 0x01) << 5)); } }
        public byte GGG { get { return (byte)((byte1 >> 6) & 0x01); } set { byte1 = (byte)((byte1 & 0xBF) | ((value & 0x01) << 6)); } }
        public byte HHH { get { return (byte)((byte1 >> 7) & 0x01); } set { byte1 = (byte)((byte1 & 0x7F) | ((value & 0x01) << 7)); } }

        public byte III { get { return (byte)(byte2 & 0x03); } set { byte2 = (byte)((byte2 & 0xFC) | (value & 0x03)); } }
        public byte JJJ { get { return (byte)((byte2 >> 2) & 0x03); } set { byte2 = (byte)((byte2 & 0xF3) | ((value & 0x03) << 2)); } }
        /// <summary>
        /// The value is masked to four bits before the shift, so setting KKK to 0x1F stores 0xF and
        /// leaves III and JJJ untouched.
        /// </summary>
        public byte KKK { get { return (byte)((byte2 >> 4) & 0x0F); } set { byte2 = (byte)((byte2 & 0x0F) | ((value & 0x0F) << 4)); } }

        public byte MMM { get { return (byte)(byte3 & 0x03); } set { byte3 = (byte)((byte3 & 0xFC) | (value & 0x03)); } }
        public byte NNN { get { return (byte)((byte3 >> 2) & 0x03); } set { byte3 = (byte)((byte3 & 0xF3) | ((value & 0x03) << 2)); } }
        public byte PPP { get { return (byte)((byte3 >> 4) & 0x03); } set { byte3 = (byte)((byte3 & 0xCF) | ((value & 0x03) << 4)); } }
        /// <summary>
        /// Setting ZZZ to 3 on byte3 = 0x05 gives (0x05 &amp; 0x3F) | (3 &lt;&lt; 6) = 0xC5.
        /// </summary>
        public byte ZZZ { get { return (byte)((byte3 >> 6) & 0x03); } set { byte3 = (byte)((byte3 & 0x3F) | ((value & 0x03) << 6)); } }
    }

    //===== < Map > ==== 
    public struct tos_parallel_laneseg_tag
    {
        public byte road_type;
        public byte lane_id;
        public tos_polyline_seg_t lbdr; // left  boundary
        public tos_polyline_seg_t rbdr; // right boundary
        public float confidence;
        /// <summary>
        /// pred and succ hold raw addresses of the neighbouring segments as IntPtr values.
        /// </summary>
        public IntPtr pred; // prev lane segment
        public IntPtr succ; // next lane segment

        public tos_parallel_laneseg_tag(byte roadType, byte laneID, tos_polyline_seg_t LB, tos_polyline_seg_t RB, float confidence, IntPtr pred, IntPtr succ)
        {
            this.road_type = roadType;
            this.lane_id = laneID;
            this.lbdr = LB;
            this.rbdr = RB;
            this.confidence = confidence;
            this.pred = pred;
            this.succ = succ;
        }
    }

    /// <summary>
    /// 用于将数据包的字节编码成一个结构的助手类。
    /// 注意，结构字段的顺序至关重要。
    /// 字段是按照定义的顺序写入的。
    /// <para>
    /// 客户端将结构关联的步骤如下：
    /// 1. 创建一个与结构相对应的结构。
    /// 注意，结构的大小应该等于要关联的字节数。
    /// 2. 使用此类将其字段的值写入结构。
    /// 3. 销毁该结构(可选)。
    /// </para>
    /// </summary>
    public class DataParser
    {
        /// <summary>
        /// byte数组转换为结构体
        /// </summary>
        /// <param name="bytes">byte数组</param>
        /// <param name="strcutType">结构体类型</param>
        /// <returns>转换后的结构体</returns>
        private static object BytesToStruct(byte[] bytes, Type strcutType)
        {
            //===== < 20241021 to fix BytesToStruct Error > ==== 

            int size = Marshal.SizeOf(strcutType);
            // Bytes are unmarshalled only when the array length equals the marshalled size
            // exactly. A 100-byte packet for a 96-byte struct is rejected whole rather than partly
            // read.
            object obj = strcutType;
            if (size == bytes.Length)
            {
                // The bytes are copied into an unmanaged block of exactly size bytes, read back as
                // a boxed struct, and then the block is released.
                IntPtr buffer = Marshal.AllocHGlobal(size);
                Marshal.Copy(bytes, 0, buffer, size);
                obj = Marshal.PtrToStructure(buffer, strcutType);
                Marshal.FreeHGlobal(buffer);
            }
            else
            {
                Debug.Log("数据大小不匹配");
                return strcutType;
            }

            return obj;
        }

        /// <summary>
        /// 提取字节数据，并转化为结构体
        /// </summary>
        /// <typeparam name="T">结构体类型</typeparam>
        /// <param name="T_Struct">结构体类型实例，接受转换后的结构体</param>
        /// <param name="data">待转换字节数据</param>
        public static T TransferDataRead<T>(T T_Struct, byte[] data)
        {


            try
            {

                // The target type comes from the runtime type of the argument, so the value passed
                // in serves only to name the struct type.
                if (BytesToStruct(data, T_Struct.GetType()) is T read) T_Struct = read;

            }
            catch (Exception ex)
            {
                // Any exception is logged, and T_Struct then still holds the value the caller
                // passed in, which is what gets returned.
                Debug.LogError(ex.ToString());
            }

            return T_Struct;
        }


        /// <summary>
        /// 结构体转换为byte数组
        /// </summary>
        /// <param name="structObj">结构体实例</param>
        /// <param name="size">数据字节数据</param>
        /// <returns>转换后的字节数据</returns>
        public static Byte[] StructToBytes(System.Object structObj, Int32 size = 0)
        {
            // 得到结构体的大小
            if (size == 0)
            {
                // A size of 0 means "use the struct's own marshalled size". With a size passed in,
                // the buffer and the returned array take that length instead.
                size = Marshal.SizeOf(structObj);
            }
            // 创建byte数组
            Byte[] bytes = new Byte[size];
            // 分配结构体大小的内存空间
            IntPtr structPtr = Marshal.AllocHGlobal(size);
            // Zeroed first: Mono writes a char array only up to its first NUL and leaves the rest as it finds it.
            Marshal.Copy(new Byte[size], 0, structPtr, size);

            // StructureToPtr gets false because the buffer was just allocated and holds no earlier
            // structure to free.
            try
            {
                // 将结构体拷到分配好的内存空间
                Marshal.StructureToPtr(structObj, structPtr, false); // (原始数据，用于放置数据的地址，指示是否应由 destination 的析构函数显式释放结构，默认为false)
                // 从内存空间拷到byte数组
                Marshal.Copy(structPtr, bytes, 0, size);
                // 返回byte数组
                return bytes;
            }
            catch (Exception ex)
            {
                // On failure the caller gets null instead of an exception. The finally block frees
                // the unmanaged buffer on both paths.
                return null;
            }
            finally
            {
                // 释放内存空间
                Marshal.FreeHGlobal(structPtr);
            }
        }
    }
}
