/*
 * A three-float point of 12 bytes, embedded in RequestCloudV3 and ResponsePointCloudV3.
 */
namespace dataT
{
    public struct PointCloudV3
    {
        
        public float x;

        public float y;

        public float z;
    }
}
