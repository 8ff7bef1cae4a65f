using System.Reflection;
using System.Reflection.Emit; 
using UnityEngine;
using UnityEngine.UI;

public class JsonView : MonoBehaviour
{
    FieldInfo[] fields;

    public GameObject jsonUIPrefab;
    public GameObject jsonUIrefabParentOBJ;

    // Start is called before the first frame update
    void Start()
    {

    }
}
