/*
 * Holds inspector settings for a capture camera, a preview material and revealing the saved PNG,
 * and also runs in edit mode.
 */
using UnityEngine;
using UnityEngine.Rendering;

[ExecuteInEditMode]
public class MC_CreateMatCap : MonoBehaviour
{
    public Camera screenshotCamera;
    public Material previewMaterial;
    [Tooltip("View the saved PNG in the file browser on save")]
    public bool revealOnSave = true;
}
