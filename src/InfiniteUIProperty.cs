using UnityEngine;
using UnityEngine.UI;

public class InfiniteUIProperty : MonoBehaviour
{
    public Text text_title;
    // Start is called before the first frame update
    void Start()
    {
        
    }


    public void UpdateData(int index)
    {
        text_title.text = index.ToString();
        Debug.Log(index);
    }
}
