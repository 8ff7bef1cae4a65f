/*
 * Keeps isOn and the checkmark object's visibility in step. OnSelect turns both on and UnOnSelect
 * turns both off.
 */
using UnityEngine;
/// <summary>
/// 选中按钮
/// </summary>
public class ButtonCheckmark : MonoBehaviour
{
	public GameObject checkmarkOBJ;
	public bool isOn = false;

	void Start()
	{

	}
	public void OnSelect()
	{
		isOn = true;
		checkmarkOBJ.SetActive(true);
	}
	public void UnOnSelect()
	{
		isOn = false;
		checkmarkOBJ.SetActive(false);
	}
}
