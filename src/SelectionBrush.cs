/*
 * Lets the user paint freehand strokes onto a transparent texture shown in a RawImage, and wipes
 * the texture after each stroke ends. A button toggles the drawing area and tints itself to show
 * the state, starting the UpdateDraw coroutine on open and stopping it on close. Update acts only
 * while ManageData's View3D_2D equals 2: a mouse press stamps a circle and queues
 * InitializeTexture in _action. Every 0.02 s the coroutine joins the stroke with DrawLine, then
 * runs the queued clear after release or once the view mode leaves 2, in which case it also closes
 * the UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class SelectionBrush : MonoBehaviour
{
    public RawImage drawingArea;
    private Texture2D texture;
    private bool isDrawing;
    private Vector2 previousPoint;
    public Color brushColor = Color.black;
    public int brushSize = 5;
    int count= 0;
    public Button buttonBrush;
   
    public Image imageMouseCursor;
  
    /// <summary>
    /// One UpdateDraw iterator is created in Start and reused, so stopping and restarting it
    /// continues its loop from the last wait rather than starting afresh.
    /// </summary>
    IEnumerator enumerator;
    void Start()
    {
        enumerator=  UpdateDraw();
         if (drawingArea != null)
        {
            InitializeTexture();
        }
       
        buttonBrush.onClick.RemoveAllListeners();
        // The toggle decides by the drawing area's current visibility; the closed-state tint is
        // the same colour the coroutine applies when it closes the UI.
        buttonBrush.onClick.AddListener(() =>
        {
            if (drawingArea.gameObject.activeInHierarchy)
            {
                CloseBrushUI();
                buttonBrush.GetComponent<Image>().color =new Color(0.7450981f, 0.7450981f, 0.7450981f);
            }
            else
            {
                OpenBrushUI();
                buttonBrush.GetComponent<Image>().color =new Color(0.2470588f, 0.5921569f, 0.9176471f);
               
            }
        });
    }
    void InitializeTexture()
    {
        if (texture != null)
        {
            Destroy(texture);
        }
        // Texture size is the rect size truncated to whole pixels, so a 400.6 x 300 rect gives a
        // 400 x 300 texture. Any earlier texture is destroyed first so repeated clears do not pile
        // up textures.
        texture = new Texture2D((int)drawingArea.rectTransform.rect.width, (int)drawingArea.rectTransform.rect.height, TextureFormat.RGBA32, false);

        // 将纹理初始化为透明
        for (int y = 0; y < texture.height; y++)
        {
            for (int x = 0; x < texture.width; x++)
            {
                texture.SetPixel(x, y, Color.clear);
            }
        }
        texture.Apply();
        drawingArea.texture = texture;
    }
    void OpenBrushUI()
    {
        if (enumerator != null)
        {
            
            StopCoroutine(enumerator);

        }
        StartCoroutine(enumerator);
        drawingArea.gameObject.SetActive(true);
    }
    void CloseBrushUI()
    {
        StopCoroutine(enumerator);
        drawingArea.gameObject.SetActive(false);
    }


    void Update()
    {
        if (Singleton<ManageData>.instance.View3D_2D == 2 )
        {
            if (Input.GetMouseButtonDown(0))
            {
                isDrawing = true;
                // A null camera suits a Screen Space Overlay canvas; the result is relative to the
                // rect's pivot and becomes the first point of the stroke.
                RectTransformUtility.ScreenPointToLocalPointInRectangle(drawingArea.rectTransform, Input.mousePosition, null, out previousPoint);
                DrawCircle(previousPoint);
                imageMouseCursor.gameObject.SetActive(true);
                // Queues a clear that the coroutine runs on its first tick after isDrawing goes
                // false, so the finished stroke is wiped.
                _action = InitializeTexture;
            }

            if (Input.GetMouseButtonUp(0))
            {
                imageMouseCursor.gameObject.SetActive(false);
                isDrawing = false;

            }
            if (imageMouseCursor.gameObject.activeInHierarchy)
            {
                imageMouseCursor.rectTransform.anchoredPosition = Input.mousePosition;
            }
        }
    }

    IEnumerator UpdateDraw()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.02f);

            if (Singleton<ManageData>.instance.View3D_2D == 2)
            { if (isDrawing)
                {
                    Vector2 currentPoint;
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(drawingArea.rectTransform, Input.mousePosition, null, out currentPoint);

                    // Draw a line between the previous and current points
                    if (Vector2.Distance(previousPoint, currentPoint) > 25)
                    {
                        DrawLine(previousPoint, currentPoint);
                        previousPoint = currentPoint;
                    }
                }
                else
                {
                    _action?.Invoke();
                    _action = null;
                }
                
            }
            else
            {
                _action?.Invoke();
                _action = null;
                if (imageMouseCursor.gameObject.activeInHierarchy)
                {
                        CloseBrushUI();
                        imageMouseCursor.gameObject.SetActive(false);
                        buttonBrush.GetComponent<Image>().color =new Color(0.7450981f, 0.7450981f, 0.7450981f);

                    }
                }
        }
       
    }
    void DrawLine(Vector2 start, Vector2 end)
    {
        // Steps are distance divided by brushSize, at least 2: a 30-unit segment with brushSize 5
        // gives 6 steps and 7 circles at t = 0, 1/6 … 1, so both endpoints are stamped.
        int minSteps = 2; 

        // 根据距离计算更新的步数 (a dot every brush radius, so the dots overlap)
        int steps = (int)Mathf.Max(Vector2.Distance(start, end) / brushSize, minSteps);
        Debug.Log("steps:"+steps);
        // 在起点和终点之间的每个小步上绘制点
        for (int i = 0; i <= steps; i++)
        {
            float t = (float)i / steps;
            Vector2 interpolatedPoint = Vector2.Lerp(start, end, t);
            DrawCircle(interpolatedPoint);
            count++;
        }
    }
    void Draw(Vector2 point)
    {
        int x = (int)(point.x + drawingArea.rectTransform.rect.width * 0.5f);
        int y = (int)(point.y + drawingArea.rectTransform.rect.height * 0.5f);

        for (int i = -brushSize; i <= brushSize; i++)
        {
            for (int j = -brushSize; j <= brushSize; j++)
            {
                if (x + i >= 0 && x + i < texture.width && y + j >= 0 && y + j < texture.height)
                {
                    texture.SetPixel(x + i, y + j, brushColor);
                }
            }
        }
        texture.Apply();
      
    }
    void DrawCircle(Vector2 point)
    {
        // Adds half the rect size to turn a local point into pixel indices: in a 400x300 area,
        // (0,0) maps to pixel (200,150) and (-200,-150) to (0,0).
        int x = (int)(point.x + drawingArea.rectTransform.rect.width * 0.5f);
        int y = (int)(point.y + drawingArea.rectTransform.rect.height * 0.5f);

        int radius = brushSize;

        for (int i = x - radius; i <= x + radius; i++)
        {
            for (int j = y - radius; j <= y + radius; j++)
            {
                // Keeps texels inside radius brushSize and inside the texture; with brushSize 5
                // the 11x11 box is tested against squared distance 25, and texels past an edge are
                // skipped.
                if ((i - x) * (i - x) + (j - y) * (j - y) <= radius * radius && i >= 0 && i < texture.width && j >= 0 && j < texture.height)
                {
                    texture.SetPixel(i, j, brushColor);
                }
            }
        }
        texture.Apply();
    }

    /// <summary>
    /// Pending one-shot callback, set on mouse press and set back to null right after the coroutine
    /// invokes it.
    /// </summary>
    private System.Action _action;
}
