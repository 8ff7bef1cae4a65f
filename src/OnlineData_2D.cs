/*
 * Drives the online recording panel. The record button flips isswitch, sends or triggers the
 * matching request through SingletonManager, swaps the flag image, and saves the state in
 * PlayerPrefs "RecorderStatus": 1 for recording, 3 for ended. Awake loads a comma-separated fault
 * table from StreamingAssets into ManageData before Start subscribes to the tracking-box callback.
 * Each callback then sets the status text from the shared recorder ID and rebuilds the fault line
 * from the active error codes. InitRestOnline2DUI is attached to SingletonManager so the button
 * can be restored from the saved status.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DataSpace;

//在线

public class OnlineData_2D : MonoBehaviour
{
	public Text textStatus;
	public Button button_Recorder;
	public Sprite sprite_Recordering;
	public Sprite sprite_Recordeend;
	public Image image_flage;
	/// <summary>
	/// True while this panel treats recording as on. Each click flips it, and InitRestOnline2DUI
	/// and initRest set it again.
	/// </summary>
	bool isswitch=false;

    public RadarActionerror radarActionerror;
    public Text errottext;
    /// <summary>
    /// A single buffer reused for the fault line. It is cleared on every rebuild so earlier faults
    /// never pile up.
    /// </summary>
    StringBuilder stringBuilder = new StringBuilder();

    public RawImage onlingRawImage;

    private void Awake()
    {
        // LoadTXT reads the whole file before its only yield, so the table is filled during Awake
        // itself, ahead of any Start.
        StartCoroutine(LoadTXT(null));      
    }

    private void Start()
    {
        // Stays subscribed until OnDestroy removes it, so status refreshes keep coming
        // while the panel is disabled.
        Feature_TrackIngBoxID.OnCallBackTrackingBox += ShowOnlineInfo;

        // Drops listeners added in code so a second Start never stacks a duplicate toggle handler.
        button_Recorder.onClick.RemoveAllListeners();
        button_Recorder.onClick.AddListener(delegate {
            isswitch = !isswitch;
            if (isswitch)
            {
                //更改开始录制状态
                SingletonManager.Instance.InvokeMethod<int>("RequestRecorder", Recorder.Recording);
                image_flage.sprite = sprite_Recordering;
                image_flage.color = Color.red;
                Singleton<ManageData>.instance._locationRecordingClose = false;

                // Saving 1 lets InitRestOnline2DUI and the default branch of ShowOnlineInfo report
                // recording later.
                PlayerPrefs.SetInt("RecorderStatus", 1);
                Debug.Log("开始录制");
            }
            else
            {

                //更改结束录制状态
                image_flage.sprite = sprite_Recordeend;
                image_flage.color = Color.white;
                // The stop path saves 3 and opens the label canvas. Here no RequestRecorder call
                // is made.
                PlayerPrefs.SetInt("RecorderStatus", 3);
                Singleton<ManageData>.instance._locationRecordingClose = true;
                SingletonManager.Instance.InvokeMethod("RecorderOpenLabelCanvas");
            }
        });


        SingletonManager.Instance.AttachMethod(InitRestOnline2DUI);

    }

    void InitRestOnline2DUI()
    {
        // When the key was never saved, GetInt returns 0, neither branch runs, and the image keeps
        // its scene state.
        if (PlayerPrefs.GetInt("RecorderStatus") == 3)
        {
            isswitch = false;
            image_flage.sprite = sprite_Recordeend;
            image_flage.color = Color.white;
            Debug.Log("初始化底层录制结束状态");
        }


        if (PlayerPrefs.GetInt("RecorderStatus") == 1)
        {
            isswitch = true;
            image_flage.sprite = sprite_Recordering;
            image_flage.color = Color.red;
            // Only the recording branch writes status text. The ended branch leaves textStatus as
            // it was.
            textStatus.text = Singleton<ManageData>.instance._LanguagesID == 0 ? "录制中。。。" : "recording。。。";

            Debug.Log("初始化底层录制中状态*************");
        }
      

    }


    /// <summary>
    /// Puts the button back to the ended look and saves 3 without invoking any request.
    /// </summary>
    public void initRest()
    {
         isswitch = false;
        image_flage.sprite = sprite_Recordeend;
        image_flage.color = Color.white;
        PlayerPrefs.SetInt("RecorderStatus", 3);

    }


    void ShowOnlineInfo()
	{
		// The shared recorder ID is compared against the Recorder constants.
		switch (Singleton<ManageData>.instance._recorder.recorderID)
		{
		case Recorder.Recording:
                textStatus.text = Singleton<ManageData>.instance._LanguagesID==0? "录制中。。。":"recording。。。";
                break;
		case Recorder.RecordingEnd:
                textStatus.text = Singleton<ManageData>.instance._LanguagesID == 0 ?"录制结束":"End of recording";
                break;
		case Recorder.RecordingFailure:
                textStatus.text = Singleton<ManageData>.instance._LanguagesID == 0 ? "录制失败": "recording failure";
                break;

		// An unmatched ID falls back to the saved flag. For example, an ID outside the three cases
		// with RecorderStatus 1 still shows the recording text.
		default:
                if (PlayerPrefs.GetInt("RecorderStatus") == 1)
                {
                    textStatus.text = Singleton<ManageData>.instance._LanguagesID == 0 ? "录制中。。。" : "recording。。。";
                }
                else
                {
                    textStatus.text = "";
                }
			break;
		}

		//fit radarActionerror
		fitallradarActionerror();
		}

	IEnumerator LoadTXT(Action A)
	{
		string[] temp;
		// ReadAllLines throws if Fault_List.txt is missing, which ends the coroutine and leaves
		// the table empty.
		foreach (var item in File.ReadAllLines(Application.streamingAssetsPath + "/Fault_List.txt"))
		{
			temp = item.Split(',');
			// Only lines that split into exactly two fields are kept. "key,text" maps key to text,
			// and a line with a third comma is skipped.
			if (temp.Length == 2)
			{
				// Dictionary.Add throws on a key that is already present. A repeated code, or a
				// second LoadTXT run, stops the load at that line.
				Singleton<ManageData>.instance._allradarActionerror.Add(temp[0], temp[1]);
			}
		}

		if (A != null)
		{
			A();
		}
		yield return 0;
	}
	void fitallradarActionerror()
	{
        stringBuilder.Clear();

        if (Singleton<ManageData>.instance._radarSystemData.active_error.err != null)
        {
            // Reads a fixed 20 slots, so err must hold at least 20 entries or indexing throws.
            for (int i = 0; i < 20; i++)
            {
                // A zero slot is treated as empty and adds nothing.
                if (Singleton<ManageData>.instance._radarSystemData.active_error.err[i] != 0)
                {
                    // Codes are looked up as uppercase hex with no prefix. For example, code 26
                    // becomes "1A", so table keys must be written the same way.
                    if (Singleton<ManageData>.instance._allradarActionerror.ContainsKey(Singleton<ManageData>.instance._radarSystemData.active_error.err[i].ToString("X")))
                    {
                        stringBuilder.Append(Singleton<ManageData>.instance._allradarActionerror[Singleton<ManageData>.instance._radarSystemData.active_error.err[i].ToString("X")] + " , ");
                    }
                    else
                    {
                        // A code missing from the table is shown as its raw hex value.
                        stringBuilder.Append(Singleton<ManageData>.instance._radarSystemData.active_error.err[i].ToString("X") + " , ");
                    }
                }
            }
        }

        // Every entry ends with " , ", including the last. No faults leaves the text empty.
        errottext.text = stringBuilder.ToString();
	}
	void OnDestroy()
	{
		// Removes the static subscription added in Start.
		Feature_TrackIngBoxID.OnCallBackTrackingBox -= ShowOnlineInfo;
	}
}
