/*
 * Pulses the emission colour of the assigned object's material between two reds. Start sets an
 * initial emission, which Update then overwrites on every frame.
 */
using UnityEngine;

public class LerpMatColor : MonoBehaviour
{
    public GameObject @object;
    private float lerpSpeed = 1.0f;
    private float lerpTime;

    // Start is called before the first frame update
    void Start()
    {
        @object.GetComponent<Renderer>().material.SetColor("_EmissionColor", new Color(255f, 0f, 0f));
    }

    // Update is called once per frame
    void Update()
    {
        // PingPong makes lerpTime rise from 0 to 1 and fall back again, taking two seconds per
        // full cycle at speed 1.
        lerpTime = Mathf.PingPong(Time.time * lerpSpeed, 1f);
        Color lerpColor = Color.Lerp(new Color(255f / 255f, 0f / 255f, 25f / 255f), new Color(150f / 255f, 0f / 255f, 0f), lerpTime);
        @object.GetComponent<Renderer>().material.SetColor("_EmissionColor", lerpColor);
    }
}
