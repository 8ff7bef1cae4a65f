using UnityEngine;
using DataSpace;
using Newtonsoft.Json;
public class TrackingBoxProperty_Ladar : MonoBehaviour
{
    #region  激光雷达UI设置 
    // Start is called before the first frame update
    void Start()
    { 
    }

    void Update()
    {
    }
    #endregion
}
