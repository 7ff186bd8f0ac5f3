using UnityEngine;

/// <summary>
/// Unity still calls Start and Update even though their bodies are empty.
/// </summary>
public class TestRotate : MonoBehaviour
{
	public Transform target;


	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}
}
