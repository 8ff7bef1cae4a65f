/*
 * Builds a hue strip and a saturation/brightness square as textures, and lets the user pick a
 * colour from the square to tint tracking boxes. The hue slider sets colorHsv.x, redraws the
 * square for that hue, then resamples the square under the pick point, so the picked colour
 * follows hue changes without moving the point. Dragging the point samples the square directly.
 * Every pick is written to the emission colour of the ClassificationType_1 material. A toggle flag
 * opens and closes the panel, and the panel can be dragged by its body.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorPick : MonoBehaviour
{
    [Header("HUE")]
    public RawImage rawImage_Hue;
    private Texture2D texture2D_Hue;
    public Slider slider_HUE;

    [Header("Saturation")]
    public RawImage rawImage_Saturation;
    private Texture2D texture2D_Saturation;

    [Header("pick color Point")]
    public RawImage rawImage_PickPoint;
    public RawImage rawImage_PickColor;

    [Header("enter")]
    public Button button_Close;

    /// <summary>
    /// Only x (hue) ever changes; y and z stay 1, so the hue strip is always drawn fully saturated
    /// and bright.
    /// </summary>
    Vector4 colorHsv = new Vector4(0f, 1f, 1f, 1f);
   
    Color resultColor = Color.white;
   
    /// <summary>
    /// Clamped pick-point coordinates shared by both sampling methods; they double as pixel indices
    /// into the 160x160 square.
    /// </summary>
    float xx, yy;

    /// <summary>
    /// The flag, not the object's active state, decides the toggle direction; it starts false, so
    /// the first toggle opens the panel.
    /// </summary>
    bool isSwitch = false;




    Vector2 OnePos = Vector2.zero;
    Vector2 TwoPos = Vector2.zero;
    /// <summary>
    /// Distance from the panel's position to the pointer at press time; dragging subtracts it so
    /// the panel does not jump under the pointer.
    /// </summary>
    float offset_x;
    float offset_y;
    void Start()
    {
        texture2D_Hue = new Texture2D(30, 160);
        Update_HUE();
        texture2D_Saturation = new Texture2D(160, 160);
        Updater_SATURATION();
        slider_HUE.onValueChanged.RemoveAllListeners();
        slider_HUE.onValueChanged.AddListener((float value) => {
       

            // The slider is inverted: a value of 0.25 gives hue 0.75.
            colorHsv.x = 1 - value;

            // The square must be redrawn before resampling, otherwise OnSliderUpdatePickColor
            // would read pixels of the old hue.
            Updater_SATURATION();
          

            OnSliderUpdatePickColor();

        });



        // At start the hue is 0, so pixel (159,159) is red at saturation and brightness 159/160,
        // used as the initial swatch.
        rawImage_PickColor.color = texture2D_Saturation.GetPixel(159, 159);


        button_Close.onClick.RemoveAllListeners();
        button_Close.onClick.AddListener(() => {
           
            SwitchShowHidePickColor();
        });
    
    
    }


    void ClosePickColorUI()
    {
        if (this.gameObject.activeInHierarchy) { this.gameObject.SetActive(false); }    
    }
    void OpenPickColorUI()
    {
        if (!this.gameObject.activeInHierarchy) { this.gameObject.SetActive(true); }
        // Places the panel at mid-height and 100 pixels left of the horizontal centre, in screen
        // coordinates.
        this.transform.position = new Vector3(Screen.width/2f-100, Screen.height/2f, 0);
    }
    public void SwitchShowHidePickColor()
    {
        isSwitch = !isSwitch;
        if (isSwitch)
        {

            OpenPickColorUI();
        }
        else {
        
            ClosePickColorUI();
        }
    }


    void Update_HUE()
    {
        // x runs over the 160 rows, each row getting hue x/160 across the strip's 30-pixel width.
        for (int x = 0; x < 160; x++)
        {
            for (int y = 0; y < 30; y++)
            {
                Color Hue_RGB = Color.HSVToRGB((x / 160f), colorHsv.y, colorHsv.z);
                texture2D_Hue.SetPixel(y, x, Hue_RGB);
            }
        }
        texture2D_Hue.Apply();
        rawImage_Hue.texture = texture2D_Hue;
    }
    void Updater_SATURATION()
    {
        for (int s = 0; s < 160; s++)
        {
            for (int l = 0; l < 160; l++)
            {
                // Horizontal axis is saturation l/160 and vertical axis is brightness s/160, so
                // the bottom row is black and the top-right corner holds the strongest hue.
                Color Saturation_RGB = Color.HSVToRGB(colorHsv.x, l / 160f, s / 160f);
                texture2D_Saturation.SetPixel(l, s, Saturation_RGB);
            }
        }
        texture2D_Saturation.Apply();
        rawImage_Saturation.texture = texture2D_Saturation;
      
    }
    public void OnPickColorPointDrag()
    {
        rawImage_PickPoint.transform.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y);
        Debug.Log( rawImage_PickPoint.transform.localPosition);
        // Clamping keeps GetPixel inside the 160x160 texture; a local position of (200, -5)
        // becomes (159, 0).
        xx= Mathf.Clamp(rawImage_PickPoint.transform.localPosition.x,  0f, 159f);
        yy= Mathf.Clamp(rawImage_PickPoint.transform.localPosition.y, 0f, 159f);
        rawImage_PickPoint.transform.localPosition = new Vector3(xx, yy);
        resultColor = texture2D_Saturation.GetPixel((int)xx, (int)yy);
        rawImage_PickColor.color = resultColor;
        UpdateSelectTrackBox_Color(resultColor);
      
    }
    public void OnSliderUpdatePickColor()
    {
 
        // Reuses the point's current position, so a hue change keeps saturation and brightness and
        // swaps only the hue.
        xx = Mathf.Clamp(rawImage_PickPoint.transform.localPosition.x, 0f, 159f);
        yy = Mathf.Clamp(rawImage_PickPoint.transform.localPosition.y, 0f, 159f);
        rawImage_PickPoint.transform.localPosition = new Vector3(xx, yy);
        resultColor = texture2D_Saturation.GetPixel((int)xx, (int)yy);
        rawImage_PickColor.color = resultColor;
        UpdateSelectTrackBox_Color(resultColor);

    }

    void UpdateSelectTrackBox_Color(Color color)
    {

        SingletonMonoBehaviour<ManagerTrackingBoxMat>.Instance.
            ClassificationType_1.SetColor("_EmissionColor", color);




    }

    public void PickColorUI_OBJ_Down()
    {
        OnePos = Input.mousePosition;
        offset_x = OnePos.x - this.transform.position.x;
        offset_y = OnePos.y - this.transform.position.y;
    }
    public void PickColorUI_OBJ_Drag()
    {
        if (Input.mousePosition.x > 0 && Input.mousePosition.x < Screen.width && Input.mousePosition.y > 0 && Input.mousePosition.y < Screen.height)
        {
            TwoPos = Input.mousePosition;
            this.transform.position = new Vector3((TwoPos.x - offset_x), (TwoPos.y - offset_y));
        }

    }



}
