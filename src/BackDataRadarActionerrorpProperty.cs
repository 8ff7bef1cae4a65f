using UnityEngine;
using UnityEngine.UI;

public class BackDataRadarActionerrorpProperty : MonoBehaviour
{
    public Text text;
    // Start is called before the first frame update
    void Start()
    {

    }
    public void SetRadarActionerrortext(string s)
    {
        text.text = s;
    }
}
