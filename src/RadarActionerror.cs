/*
 * Defines a ScriptableObject asset, creatable from the Create menu, that holds an editable list of
 * keyvalue/errorText string pairs.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName ="RadarActionErrorTableData",menuName ="RadarErrorData",order = 50)]
public class RadarActionerror : ScriptableObject
{
    [Header("RadarError配对表")]
    public List<dataitem> Radardataitems = new List<dataitem>();
}

[System.Serializable]
public class dataitem
{
    public string keyvalue;
    public string errorText;
}
