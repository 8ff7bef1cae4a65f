/*
 * Bends a guard-rail object along a cubic curve given by a GuardRailInfoOpt, or hides it when
 * vaild is not 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuardBarProperty : MonoBehaviour
{
    public int countPoints = 30;
    public List<Transform> AllBone = new List<Transform>();
    public GameObject GuardBarParentObJ;
    private void Start()
    {

    }
    public void DrawGuardBarLine(DataSpace.GuardRailInfoOpt guardRailInfoOpt)
    {
        if (guardRailInfoOpt.vaild == 1)
        {
            if (GuardBarParentObJ.activeInHierarchy == false)
            {
                GuardBarParentObJ.SetActive(true);
            }

            // Samples countPoints + 1 evenly spaced x values from start_x_m to end_x_m inclusive,
            // so AllBone needs 31 entries by default. For example, start 0 and end 30 give x = i
            // and y = coef_0 + coef_1·i + coef_2·i² + coef_3·i³.
            for (int i = 0; i <= countPoints; i++)
            {
                float x = ((guardRailInfoOpt.end_x_m - guardRailInfoOpt.start_x_m) / countPoints) * i + guardRailInfoOpt.start_x_m;
                float y = guardRailInfoOpt.coef_0
                + (guardRailInfoOpt.coef_1 * x)
                + (guardRailInfoOpt.coef_2 * x * x)
                + (guardRailInfoOpt.coef_3 * x * x * x);

                AllBone[i].position = new Vector3(-1 * x, 1.0f, -y);
            }
        }
        else
        {
            if (GuardBarParentObJ.activeInHierarchy)
            {
                GuardBarParentObJ.SetActive(false);
            }
        }
    }
}
