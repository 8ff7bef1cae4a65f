using UnityEngine;

public class myBehaviourScript : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Method1()
    {
        Debug.Log("this is Public function11111");
    }

    private void Method2()
    {
        Debug.Log("this is private function22222");
    }

    public void Method3(int a)
    {
        Debug.Log("this is private function33333"+a);
    }
}
