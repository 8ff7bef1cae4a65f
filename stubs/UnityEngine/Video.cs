// Stand-in for the Unity engine: VideoPlayer as a data holder. Only the members the scripts call; no video is decoded.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public string url { get; set; } = "";

        // Nothing is prepared, so these stay 0 as in Unity before preparation.
        public float frameRate
        {
            get { return 0f; }
        }

        public ulong frameCount
        {
            get { return 0; }
        }

        public uint width
        {
            get { return 0; }
        }

        public uint height
        {
            get { return 0; }
        }
    }
}
