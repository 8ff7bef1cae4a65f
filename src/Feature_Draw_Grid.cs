/*
 * Creates ruler labels along the X axis at start and lets SingletonManager broadcasts resize them.
 * Fifty TextMesh labels are placed every 10 units toward negative X, each showing its distance,
 * and all of them share one font material.
 */
using System.Collections.Generic;
using UnityEngine;

public class Feature_Draw_Grid : MonoBehaviour
{
    public GameObject Grid_LineOBJ;
    public Transform Grid_ParentOBJ;
    public GameObject rule_TextOBJ;
    public Transform rule_ParentOBJ;
    public Material material_Font;

    public List<GameObject> allTextmesh = new List<GameObject>();

    private void Start()
    {
        CreatInitGrid();
        material_Font.enableInstancing = true;
    }

    private void CreatInitGrid()
    {
        for (int i = 0; i < 50; i++)
        {
            GameObject textMesh00 = Instantiate(rule_TextOBJ, rule_ParentOBJ);
            textMesh00.name = i.ToString();
            // Label i sits at x = -10·i and reads 10·i, so i = 3 is placed at -30 and shows "30".
            textMesh00.transform.position = new Vector3(i * -10, 0, 0);
            textMesh00.GetComponent<TextMesh>().text = (i * 10).ToString();
            textMesh00.GetComponent<MeshRenderer>().material = material_Font;
            allTextmesh.Add(textMesh00);
        }

        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<float>(Switch_testMesh);
    }

    /// <summary>
    /// Applies one character size to every label.
    /// </summary>
    private void Switch_testMesh(float scale)
    {
        int scalecount = allTextmesh.Count;
        for (int i = 0; i < scalecount; i++)
        {
            allTextmesh[i].GetComponent<TextMesh>().characterSize = scale;
        }
    }
}
