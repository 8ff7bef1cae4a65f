using System.ComponentModel.Design;
using UnityEngine;


public class Startup : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    public void DataServices(IServiceContainer service)
    {

    }
}
