/*
 * Holds Inspector references to a parent object and three other objects, with no behavior.
 */
using UnityEngine;

public class MainPopupToolUI : MonoBehaviour
{
    //缩放3D窗口大小
    public GameObject parentOBJ;

    public GameObject AA;
    public GameObject BB;
    public GameObject CC;

    // Start is called before the first frame update
    void Start()
    {
    }
}
