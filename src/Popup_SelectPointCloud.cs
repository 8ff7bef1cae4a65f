/*
 * A popup type that adds nothing to GUIBase and inherits all of its behavior.
 */
using UnityEngine;
using UnityEngine.UI;
public class Popup_SelectPointCloud : GUIBase
{

}
