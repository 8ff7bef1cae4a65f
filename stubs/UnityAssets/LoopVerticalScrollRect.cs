// Plain stand-in for the third-party LoopScrollRect asset's LoopVerticalScrollRect (its source is not here). Only the members the scripts use.
using UnityEngine;

public class LoopVerticalScrollRect : MonoBehaviour
{
    public RectTransform content;
}
