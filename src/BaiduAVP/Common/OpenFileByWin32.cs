using UnityEngine;

namespace BaiduAVP.Common
{
    /// <summary>
    /// Keeps the path of the recording opened through the Win32 file dialog (DialogShow).
    /// </summary>
    public class OpenFileByWin32 : MonoBehaviour
    {
        public string FilePath;
    }
}
