/*
 * Shared helpers that show or hide a UI object, calling SetActive only when its hierarchy-active
 * state differs from the target.
 */
using UnityEngine;

public class GUIBase : MonoBehaviour
{
 

  

    public void HideUI(GameObject @object)
    {
        if (@object.activeInHierarchy)
        {
            @object.SetActive(false);
        }
    }


    public void ShowUI(GameObject @object)
    {
        if (!@object.activeInHierarchy)
        {
            @object.SetActive(true);
        }
    }
}
