/*
 * Drives two sliders that mark the start and end frames of a playback clip, together with their
 * text fields, keyboard shortcuts and step sizes, and turns the chosen range into seek requests
 * and clip-save requests. The left slider's value is the start frame itself. The right slider runs
 * reversed, so its frame is maxValue - value + minValue, and endIndex keeps the raw right-slider
 * value. Requests are sent by writing fields on ManageData.instance and then calling named methods
 * through SingletonManager. After a step request, the DataFrameID setter waits for the reported
 * frame id to change and then moves the stepped slider to it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DataSpace;
using System.Text;
using UnityEngine.EventSystems;

public class SliderClipData_2D : MonoBehaviour
{
    [Header ("left select slider")]
	public Slider sliderLeft;
    public Text textLeft;

    [Header("right select slider")]
	public Slider sliderRight;
    public Text textRight;

    public GameObject backDataClipUIObj;
    /// <summary>
    /// Start frame, equal to the truncated left-slider value.
    /// </summary>
    public int startIndex;
    /// <summary>
    /// Raw right-slider value, not a frame number; the frame is sliderRight.maxValue - endIndex +
    /// sliderRight.minValue, as SetRightPreviousFrame computes it.
    /// </summary>
    public int endIndex;

    [Header("选择剪辑数据区间 InputField")]
	public InputField inputFieldStart;
	[Header("选择剪辑数据区间 InputField")]
	public InputField inputFieldEnd;

	public Button startindexButton;
	public Button endindexButton;

    [Header("back data select slider")]
    public Slider backSelectSlider;
    [Header("file name")]
    public InputField inputFieldFileName;

    [Header("剪辑开启/关闭")]
    public Button buttonClipData;
    [Header("剪辑setp number")]
    public Button button_SetpValue;
    /// <summary>
    /// Frame step used by the shortcut keys; it starts at 1 and SetStepValue cycles it through 10,
    /// 50 and 1.
    /// </summary>
    [HideInInspector]
    public int setpValue = 1;
    /// <summary>
    /// Counts step-button presses; the remainder mod 3 picks the step size.
    /// </summary>
    private int keycount = 0;
    public Text text_step;

    [Header("剪辑Slider UI区间范围值")]
    public InputField inputField_Set_Start;
    public InputField inputField_Set_End;
    public Button button_UpdateStart_End;

    [Header("剪辑type")]
    public Dropdown dropdown_Type;

    /// <summary>
    /// True while the file name field has focus, so that typing letters there does not fire the
    /// Z/X/C/V shortcuts.
    /// </summary>
    private bool isInputField = false;
    /// <summary>
    /// Set by EnableEditClip and cleared by DisableEditClip; while it is true the step shortcuts
    /// are off too.
    /// </summary>
    private bool isEditPage = false;

    private int dataFrameID;
    /// <summary>
    /// Mirrors the current frame id. Only a change that arrives while isValueSwitch is set
    /// schedules SetLeftValue or SetRightValue 0.1 s later, for whichever side was stepped. It then
    /// clears the flag, so later frame changes leave the sliders alone.
    /// </summary>
    public int DataFrameID
    {
        get { return dataFrameID;  }
        set 
        {
            if(dataFrameID != value && isValueSwitch)
            {
                if(isClickRight)
                {
                    Invoke("SetRightValue", 0.10f);
                }
                if(isClickLeft)
                {
                    Invoke("SetLeftValue", 0.10f);
                }
                isValueSwitch = false;
            }
            dataFrameID = value;
        }
    }
    /// <summary>
    /// Armed by the four step methods; isClickLeft and isClickRight record which slider the next
    /// frame change belongs to.
    /// </summary>
    private bool isValueSwitch = false;
    private bool isClickLeft = false;
    private bool isClickRight = false;
    private void UpdateDataFrameID()
    {
        // Each call passes the latest reported frame id through the DataFrameID setter.
        DataFrameID = ManageData.instance._responseFramesData.dataFrame.id;
    }

	void Start()
	{
		//*********************** 开启剪辑回放 选择时间 

		buttonClipData.onClick.RemoveAllListeners();
		// Opening the clip panel also resets both sliders to the full frame range.
		buttonClipData.onClick.AddListener(() => 
		{
			ShowBackDataUI();
            InitSliderClipData();
		});


		//*********************** 窗口时间区域锁定
		startindexButton.onClick.RemoveAllListeners();
		startindexButton.onClick.AddListener(() => 
		{
			LockStartInde();
		});
		endindexButton.onClick.RemoveAllListeners();
		endindexButton.onClick.AddListener(() => 
		{
			LockEndInde();
		});

	    //******************** 剪辑选择区间更新
	    button_UpdateStart_End.onClick.RemoveAllListeners();
	    button_UpdateStart_End.onClick.AddListener(() => 
	    {
	        // A parse failure leaves start or end at 0. Both sliders get the same range and the
	        // raw value start; on the reversed right slider that raw minimum stands for the end
	        // frame, so its label and field read end.
	        float start;
	        float.TryParse(inputField_Set_Start.text,out start);
	        float end;
	        float.TryParse(inputField_Set_End.text,out end);
	        sliderLeft.minValue = start;
	        sliderLeft.maxValue = end;
	        sliderLeft.value = start;

	        textLeft.text = start.ToString();
	        inputFieldStart.text = start.ToString();

            sliderRight.minValue = start;
            sliderRight.maxValue = end;
	        sliderRight.value = start;
            textRight.text = end.ToString();
            inputFieldEnd.text = end.ToString();

	        // Example: with start 10 and end 90, startIndex is 10 and endIndex is the raw value
	        // 10, which the right slider shows as frame 90 - 10 + 10 = 90.
	        startIndex = (int)sliderLeft.value;
	        endIndex = (int)sliderRight.value;
	    });

	    inputField_Set_End.onValueChanged.RemoveAllListeners();
	    inputField_Set_End.onValueChanged.AddListener((string value) =>
	    {
	    });
        //******************** 窗口时间区域拉帧
        sliderLeft.onValueChanged.RemoveAllListeners();
        sliderLeft.onValueChanged.AddListener((float value) =>
        {
            inputFieldStart.text = value.ToString();
        });
        sliderRight.onValueChanged.RemoveAllListeners();
        sliderRight.onValueChanged.AddListener((float value) =>
        {
            // Shows the right slider's frame rather than its raw value; with a range of 0 to 100,
            // a raw 30 displays as 70.
            inputFieldEnd.text = (sliderRight.maxValue - value + sliderRight.minValue).ToString();
        });

        //******************** set step value
        button_SetpValue.onClick.RemoveAllListeners();
        button_SetpValue.onClick.AddListener(() =>{
        	SetStepValue();
        });


        // Registers these methods with SingletonManager so they can be called from elsewhere; this
        // class calls other methods the same way through InvokeMethod.
        SingletonManager.Instance.AttachMethod(HideBackDataUI);
        SingletonManager.Instance.AttachMethod(InitSliderClip);
        SingletonManager.Instance.AttachMethod(SwitchStepFrameIndex);
        SingletonManager.Instance.AttachMethod(UpdateDataFrameID);
    }

#region FrameID
    void OnFrameCountCallBackEvent()
    {

    }
#endregion
    // Lock Start Index
    private void LockStartInde()
    {
        // Moves the start marker to the frame currently reported in _responseFramesData; the
        // slider clamps the value to its range, and startIndex takes the clamped value.
        sliderLeft.value = ManageData.instance._responseFramesData.dataFrame.id;
        startIndex = (int)sliderLeft.value;
        inputFieldStart.text = ManageData.instance._responseFramesData.dataFrame.id.ToString();
    }
    private void LockEndInde()
    {
    	// Converts the current frame to a raw right-slider value; with a range of 0 to 100 and
    	// frame 70, the raw value is 30. The field shows the frame itself.
    	sliderRight.value = sliderRight.maxValue - ManageData.instance._responseFramesData.dataFrame.id + sliderRight.minValue;
        endIndex = (int)sliderRight.value;
        inputFieldEnd.text = ManageData.instance._responseFramesData.dataFrame.id.ToString();
    }

    #region 点backDataObj UI界面 显示区间Index区间滑动条 block
    /// <summary>
    /// 输入 窗口时间区域
    /// </summary>
    public void SubmitinputFieldStart()
    {
        float result;
        // An entry that does not parse becomes 0, which the slider clamps to its minimum. The
        // request then seeks to that frame with _BackStatus 3 and a step of 0.
        float.TryParse(inputFieldStart.text,out result);
        sliderLeft.value = result;
        startIndex = (int)sliderLeft.value;
        ManageData.instance._StartFrameID = ( int )sliderLeft.value;
        ManageData.instance._BackStatus =3;
        ManageData.instance._StepValue = 0;

        SingletonManager.Instance.InvokeMethod("RequestPlayBackStatus");
        SingletonManager.Instance.InvokeMethod("SwitchPlayButtonUI");

        Debug.Log("输入开始帧");
    }
    public void SubmitinputFieldEnd()
    {
        float result;
        float.TryParse(inputFieldEnd.text,out result);
        // Converts the typed frame to a raw value and back: with a range of 0 to 100, an input of
        // 70 gives raw 30 and _StartFrameID 100 - 30 + 0 = 70, after clamping and truncation.
        sliderRight.value = sliderRight.maxValue - result + sliderRight.minValue;
        endIndex = ( int )sliderRight.value;
        ManageData.instance._StartFrameID = ( int )( sliderRight.maxValue - endIndex + sliderRight.minValue );
        ManageData.instance._BackStatus =3;
        ManageData.instance._StepValue = 0;

        SingletonManager.Instance.InvokeMethod("RequestPlayBackStatus");
        SingletonManager.Instance.InvokeMethod("SwitchPlayButtonUI");
    }
    /* key board shortcut */
    private void SwitchStepFrameIndex()
    {
        // Runs only when _locationSysStatus.mode is 5. It polls Input.GetKeyDown, which reports a
        // press only in the frame it happens, so calls must come every frame.
        if(ManageData.instance._locationSysStatus.mode == 5 )
        {
        	/* shut off key board shortcut while activing UI InputField */
            if(EventSystem.current.currentSelectedGameObject != null)
            {
            	if(EventSystem.current.currentSelectedGameObject.Equals(inputFieldFileName.gameObject))
            	{
                    isInputField = true;
            	}
            	else
            	{
                    isInputField = false;
            	}
            }
            else
            {
                isInputField = false;
            }
            /* shut off key board shortcut while activing UI InputField */


            if ( !isInputField && !isEditPage )
            {
	            // LeftShift cycles the step size. Z and X step the start marker back and forward,
	            // and C and V do the same for the end marker; each is skipped while LeftControl is
	            // held.
	            if( Input.GetKeyDown(KeyCode.LeftShift) )
	            {
                     SetStepValue();
	            }
	            if(Input.GetKeyDown(KeyCode.Z) && !Input.GetKey(KeyCode.LeftControl))
	            {
	                SetLeftPreviousFrame();
	            }
	            if(Input.GetKeyDown(KeyCode.X) && !Input.GetKey(KeyCode.LeftControl))
	            {
	                SetLeftNextFrame();
	            }
	            if(Input.GetKeyDown(KeyCode.C) && !Input.GetKey(KeyCode.LeftControl))
	            {
	                SetRightPreviousFrame();
	            }
	            if(Input.GetKeyDown(KeyCode.V) && !Input.GetKey(KeyCode.LeftControl))
	            {
	                SetRightNextFrame();
	            }
            } 

	        // Enter submits whichever range field has focus, and is not blocked by the flags
	        // above.
	        if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) 
	        {    
	            if(EventSystem.current.currentSelectedGameObject != null)
	            {
	            	if(EventSystem.current.currentSelectedGameObject.Equals(inputFieldStart.gameObject)) 
	            	{
	            		SubmitinputFieldStart();
	            	}
	            	if(EventSystem.current.currentSelectedGameObject.Equals(inputFieldEnd.gameObject)) 
	            	{
	            		SubmitinputFieldEnd();
	            	}
	            }
	        }
	        // RightControl with the Left or Right Arrow locks the start or end marker to the
	        // current frame.
	        if(Input.GetKey(KeyCode.RightControl) && Input.GetKeyDown(KeyCode.LeftArrow))
	        {
                LockStartInde();
	        }
	        if(Input.GetKey(KeyCode.RightControl) && Input.GetKeyDown(KeyCode.RightArrow))
	        {
                LockEndInde();
	        }
        }    
    }
    /* key board shortcut */
    private void SetStepValue()
    {
        // Press sequence: first 10, second 50, third 1, fourth 10 again. The value goes to both
        // setpValue and _SetpIndex, and the label shows it as ' + 10'.
        keycount++;
        if (keycount % 3  == 1)
        {
            setpValue = 10;
            ManageData.instance._SetpIndex = 10;
        }
        if (keycount % 3  == 2)
        {
            setpValue = 50;
            ManageData.instance._SetpIndex = 50;
        }
        if (keycount % 3  == 0)
        {
            setpValue = 1;
            ManageData.instance._SetpIndex = 1;
        }
        text_step.text = " + " + ManageData.instance._SetpIndex;
    }
    /// <summary>
    /// 初始化 slider clip data
    /// </summary>
    public void InitSliderClip()
    {
	    // Defers the reset by one second, so _frameCount is read at that point rather than at call
	    // time.
	    Invoke("InitSliderClipData", 1);
    }
    public void InitSliderClipData()
    {
        // Both sliders span frameStartIndex to frameCount. The left slider sits on the first
        // frame; the right sits at its raw minimum, which shows as the last frame, so the whole
        // range is selected.
        inputFieldStart.text = ManageData.instance._frameCount.frameStartIndex.ToString();
        inputFieldEnd.text = ManageData.instance._frameCount.frameCount.ToString();
        inputField_Set_Start.text = ManageData.instance._frameCount.frameStartIndex.ToString();
        inputField_Set_End.text = ManageData.instance._frameCount.frameCount.ToString();
        sliderLeft.maxValue = ManageData.instance._frameCount.frameCount;
        sliderLeft.minValue = ManageData.instance._frameCount.frameStartIndex;
        sliderLeft.value = ManageData.instance._frameCount.frameStartIndex;
        textLeft.text = sliderLeft.value.ToString();

        sliderRight.maxValue = ManageData.instance._frameCount.frameCount;
        sliderRight.minValue = ManageData.instance._frameCount.frameStartIndex;
        sliderRight.value = ManageData.instance._frameCount.frameStartIndex;
        textRight.text = sliderRight.maxValue.ToString();

        startIndex = (int)sliderLeft.value;
        endIndex = (int)sliderRight.value;
    }
    /// <summary>
    /// init request new date range ( left side ) 
    /// </summary>
    public void InitRequestPageClipData()
    {
        SingletonManager.Instance.InvokeMethod("RequestPageStatus");
    }
    /// <summary>
    /// OnPointerUp event
    /// </summary>
    /// <param name="slider"> slider obj</param>
    public void OnPointerUp(Slider slider)
    {
        // Uses the released slider's raw value as the seek frame, with a step of 0.
        ManageData.instance._StartFrameID = ( int )slider.value;
        ManageData.instance._BackStatus =3;
        ManageData.instance._StepValue = 0;
        
        SingletonManager.Instance.InvokeMethod("RequestPlayBackStatus");
    }
    public void UpdateSliderhint()
    {
        // Refreshes both labels from the sliders, then rebuilds startIndex and endIndex by parsing
        // the labels, turning endIndex back into a raw right-slider value. A label that does not
        // parse counts as 0.
        textLeft.text = sliderLeft.value.ToString();
        textRight.text = (sliderRight.maxValue - sliderRight.value + sliderRight.minValue).ToString();
        int n;
        int.TryParse(textLeft.text, out n);
        startIndex = n;
        int p;
        int.TryParse(textRight.text, out p);
        endIndex = (int)sliderRight.maxValue - p + (int)sliderRight.minValue;
    }
    public void ShowBackDataUI()
    {
        backDataClipUIObj.SetActive(true);
    }
    public void HideBackDataUI()
    {
        backDataClipUIObj.SetActive(false);
    }

    /// <summary>
    /// EditClip
    /// </summary>
    public void EnableEditClip()
    {
        isEditPage = true;
    }
    /// <summary>
    /// DisableEditClip
    /// </summary>
    public void DisableEditClip()
    {
        isEditPage = false;
    }
    /*
     * Button callback
     * Save Clip data button
     */
     public void SaveClipData()
     {
         // end is the right slider's frame. Saving needs start strictly below end; equal or
         // reversed markers show popup 5 instead, which ClosePopup closes after 3 s.
         int start = (int) sliderLeft.value;
         int end = (int)sliderRight.maxValue - (int)sliderRight.value + (int)sliderRight.minValue;
         if(start < end) {
         	PlayBackSectionData data = new PlayBackSectionData();
         	
                data.StartTime = (int)sliderLeft.value;
                data.EndTime = (int)sliderRight.maxValue - (int)sliderRight.value + (int)sliderRight.minValue;
                // Filename_len counts the field text in UTF-8 bytes, so any character outside
                // ASCII adds more than one.
                data.Filename_len = Encoding.UTF8.GetBytes (inputFieldFileName.text).Length;
	            data.Filename = inputFieldFileName.text.Trim().ToCharArray();
	            data.type = dropdown_Type.value;
	            ManageData.instance._RequestPlayBackSectionData = data;
	            SingletonManager.Instance.InvokeMethod("RequestPlayBackSectionData");

                Debug.Log("剪辑区间："+ManageData.instance._RequestPlayBackSectionData.StartTime + "-" + ManageData.instance._RequestPlayBackSectionData.EndTime  + "- type" + ManageData.instance._RequestPlayBackSectionData.type);
         }   
         else
         {
            SingletonManager.Instance.InvokeMethod("Switch_Popup",5);
            Debug.Log("Save error");
            Invoke("ClosePopup", 3.0f);
         }
         
     }
     private void ClosePopup()
     {
        SingletonManager.Instance.InvokeMethod("Switch_Popup",0);
     }
	#endregion
	#region 键盘快捷键 控制滑块移动
	#region LeftArea
        /// <summary>
        /// 左侧开始区域 向后一帧
        /// </summary>
        public void SetLeftPreviousFrame()
        {
            // Seeks from the start marker by -setpValue frames. The flags make the next
            // DataFrameID change move the left slider to the frame that playback reports.
            ManageData.instance._StartFrameID = (int)sliderLeft.value;
            ManageData.instance._BackStatus =3;
            ManageData.instance._StepValue = setpValue * -1;

            SingletonManager.Instance.InvokeMethod("RequestPlayBackStatus");
            SingletonManager.Instance.InvokeMethod("SwitchPlayButtonUI");
            isValueSwitch = true;
            isClickLeft = true;
            isClickRight = false;
        }
        /// <summary>
        /// 左侧开始区域 向前一帧
        /// </summary>
        public void SetLeftNextFrame()
        {
            // Same as SetLeftPreviousFrame, but with a positive step.
            ManageData.instance._StartFrameID = (int)sliderLeft.value;
            ManageData.instance._BackStatus =3;
            ManageData.instance._StepValue = setpValue;

            SingletonManager.Instance.InvokeMethod("RequestPlayBackStatus");
            SingletonManager.Instance.InvokeMethod("SwitchPlayButtonUI");
            isValueSwitch = true;
            isClickLeft = true;
            isClickRight = false;
        }
        #endregion
        #region RightArea
        /// <summary>
        /// 右侧结尾区域 切换后一帧
        /// </summary>
        public void SetRightPreviousFrame()
        {
            // Converts endIndex back to the end frame, seeks from there by -setpValue, and marks
            // the right slider for the next DataFrameID change.
            ManageData.instance._StartFrameID = (int)(sliderRight.maxValue - endIndex + sliderRight.minValue);
            ManageData.instance._BackStatus =3;
            ManageData.instance._StepValue = setpValue * -1;

            SingletonManager.Instance.InvokeMethod("RequestPlayBackStatus");
            SingletonManager.Instance.InvokeMethod("SwitchPlayButtonUI");
            isValueSwitch = true;
            isClickRight = true;
            isClickLeft = false;
        }
        /// <summary>
        /// 右侧结尾区域 切换前一帧
        /// </summary>
        public void SetRightNextFrame()
        {
            // Same as SetRightPreviousFrame, but with a positive step.
            ManageData.instance._StartFrameID = (int)(sliderRight.maxValue - endIndex + sliderRight.minValue);
            ManageData.instance._BackStatus =3;
            ManageData.instance._StepValue = setpValue;

            SingletonManager.Instance.InvokeMethod("RequestPlayBackStatus");
            SingletonManager.Instance.InvokeMethod("SwitchPlayButtonUI");
            isValueSwitch = true;
            isClickRight = true;
            isClickLeft = false;
        }

        #endregion
        /// <summary>
        /// 等待 RequestPlayBackStatus 请求数据 获取时间轴ID 自增
        /// </summary>
        void SetLeftValue()
        {
            // Called through Invoke from the DataFrameID setter; places the start marker on the
            // newly reported frame.
            sliderLeft.value = ManageData.instance._responseFramesData.dataFrame.id;
            textLeft.text = sliderLeft.value.ToString();   
        }
        /// <summary>
        /// 等待 RequestPlayBackStatus 请求数据 获取时间轴ID 自减
        /// </summary>
        void SetRightValue()
        {
            // Turns the reported frame into a raw value and the label converts it back: with a
            // range of 0 to 100, frame 40 gives raw 60 and the label reads 40.
            sliderRight.value = (int)sliderRight.maxValue - ManageData.instance._responseFramesData.dataFrame.id + sliderRight.minValue;
            textRight.text = ((int)(sliderRight.maxValue - sliderRight.value) + sliderRight.minValue).ToString();
        }

    #endregion
}
