/*
 * Builds a frame of 15000 default points and logs its marshalled size, its byte-serialized length,
 * that length after a UTF-8 string round trip, and its JSON size, then checks a JSON round trip.
 * It also logs Enter presses from an input field and from both Enter keys. A serializable pair of
 * layer mask and color sits alongside.
 */
using RenderHeads.Media.AVProMovieCapture;
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.InteropServices;
using DataSpace;
using System.Text;
using Newtonsoft.Json;


namespace RenderHeads.Media.AVProMovieCapture
{
    public class GGtest : MonoBehaviour
    {
        public InputField inputField;

        // Start is called before the first frame update
        void Start()
        {
            DataFrame dataFrame = new DataFrame();
            dataFrame.id = 100;
            dataFrame.pointClouds = new PointCloudV4[15000];
            Debug.Log(Marshal.SizeOf(dataFrame));
            byte[] stu = DataParser.StructToBytes(dataFrame, 0);
            Debug.Log(stu.Length);
            // Decoding arbitrary bytes as UTF-8 replaces invalid sequences, so the re-encoded
            // length logged next can differ from stu.Length.
            string str = Encoding.UTF8.GetString(stu);
            Debug.Log(Encoding.UTF8.GetBytes(str).Length);
            string json = JsonConvert.SerializeObject(dataFrame);
            Debug.Log(Encoding.UTF8.GetBytes(json).Length);
            DataFrame dataFrame_ = JsonConvert.DeserializeObject<DataFrame>(json);
            // timestamp is never set above, so this shows DataFrame's default.
            Debug.Log(dataFrame_.id+":"+dataFrame_.timestamp);

            inputField.onEndEdit.RemoveAllListeners();
            // onEndEdit fires whenever editing ends, so this log is not limited to Enter presses.
            inputField.onEndEdit.AddListener(vealue =>
            {
                Debug.Log("回车响应");
            });
        }

        // Update is called once per frame
        void Update()
        {
            // Return and KeypadEnter are distinct key codes, so each is checked separately.
            if (Input.GetKeyDown(KeyCode.Return))
            {
                Debug.Log("Main Enter key was pressed!");
            }
            if (Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                Debug.Log("Keypad Enter key was pressed!");
            }
        }

        private void OnApplicationQuit()
        {
           
        }
    }
}

namespace AmplifyColor
{
    [System.Serializable]
    public struct RenderLayer
    {
        public LayerMask mask;
        public Color color;

        public RenderLayer(LayerMask mask, Color color)
        {
            this.mask = mask;
            this.color = color;
        }
    }
}
