/*
 * Test handlers that only log a warning naming which of two scenes was clicked.
 */
using UnityEngine;

public class TestUI : MonoBehaviour
{
	public TestUI()
	{

	}

	void Start()
	{
	}

	void Update()
	{
	}

	public void OnButtonClick1()
	{
		Debug.LogWarning("hahaha , 你点击的是场景1");
	}

	public void OnButtonClick2()
	{
		Debug.LogWarning("hahaha , 你点击的是场景2");
	}
}
