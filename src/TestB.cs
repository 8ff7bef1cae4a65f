using BaseTest = ObvaFen.BaseTest;
using UnityEngine;

public class TestB : MonoBehaviour, BaseTest.BaseUIInterface
{
    void BaseTest.BaseUIInterface.Method()
    {
    }

    // Start is called before the first frame update
    void Start()
    {

    }

}
