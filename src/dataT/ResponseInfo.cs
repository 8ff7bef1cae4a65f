/*
 * Carries a single float, named temp, as a fixed-size marshalable response record.
 */
namespace dataT
{
    public struct ResponseInfo
    {
        public float temp;
    }
}
