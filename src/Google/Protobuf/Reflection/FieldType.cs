namespace Google.Protobuf.Reflection
{
    /// <summary>
    /// The declared type of a field in a protocol buffer message.
    /// </summary>
    public enum FieldType
    {
        /// <summary>
        /// Used for double fields
        /// </summary>
        Double,

        /// <summary>
        /// Used for float fields
        /// </summary>
        Float,

        /// <summary>
        /// Used for int64 fields
        /// </summary>
        Int64,

        /// <summary>
        /// Used for uint64 fields
        /// </summary>
        UInt64,

        /// <summary>
        /// Used for int32 fields
        /// </summary>
        Int32,

        /// <summary>
        /// Used for fixed64 fields
        /// </summary>
        Fixed64,

        /// <summary>
        /// Used for fixed32 fields
        /// </summary>
        Fixed32,

        /// <summary>
        /// Used for bool fields
        /// </summary>
        Bool,

        /// <summary>
        /// Used for string fields
        /// </summary>
        String,

        /// <summary>
        /// Used for groups
        /// </summary>
        Group,

        /// <summary>
        /// Used for embedded message fields
        /// </summary>
        Message,

        /// <summary>
        /// Used for bytes fields
        /// </summary>
        Bytes,

        /// <summary>
        /// Used for uint32 fields
        /// </summary>
        UInt32,

        /// <summary>
        /// Used for sfixed32 fields
        /// </summary>
        SFixed32,

        /// <summary>
        /// Used for sfixed64 fields
        /// </summary>
        SFixed64,

        /// <summary>
        /// Used for sint32 fields
        /// </summary>
        SInt32,

        /// <summary>
        /// Used for sint64 fields
        /// </summary>
        SInt64,

        /// <summary>
        /// Used for enum fields
        /// </summary>
        Enum
    }
}
