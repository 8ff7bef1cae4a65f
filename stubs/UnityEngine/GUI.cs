// Stand-in for the Unity engine: the immediate-mode GUI bits the scripts touch (OnGUI is never called).
// Only the members the scripts call.
namespace UnityEngine
{
    public class GUIUtility
    {
        // The system clipboard, kept in memory.
        public static string systemCopyBuffer { get; set; } = "";
    }
}
