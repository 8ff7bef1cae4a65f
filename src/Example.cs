/*
 * Draws two flat-coloured quads over the camera's finished image each frame, or logs an error and
 * draws nothing when no material is set.
 */
using UnityEngine;

public class Example : MonoBehaviour
{
    public Material mat;

    void OnPostRender()
    {
        if (!mat)
        {
            Debug.LogError("Please Assign a material on the inspector");
            return;
        }  //材质丢失

        GL.PushMatrix();
        mat.SetPass(0);//设置使用第几个Pass渲染，这里只有一个
        // Coordinates now run from 0 to 1 across the viewport. The red quad is a diamond touching
        // each edge's midpoint, and the cyan quad is a square in the bottom-left corner, a quarter
        // of each side.
        GL.LoadOrtho();

        GL.Begin(GL.QUADS); //绘图开始

        GL.Color(Color.red);
        GL.Vertex3(0f, 0.5f, 0f);
        GL.Vertex3(0.5f, 1f, 0f);
        GL.Vertex3(1f, 0.5f, 0f);
        GL.Vertex3(0.5f, 0f, 0f);

        GL.Color(Color.cyan);
        GL.Vertex3(0f, 0f, 0f);
        GL.Vertex3(0f, 0.25f, 0f);
        GL.Vertex3(0.25f, 0.25f, 0f);
        GL.Vertex3(0.25f, 0f, 0f);

        GL.End();//绘图结束
        GL.PopMatrix();
    }
}
