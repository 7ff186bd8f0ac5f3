using UnityEngine;

/// <summary>
/// Unity constructs components itself, so any setup belongs in Start rather than the constructor.
/// </summary>
public class TestUserPrebs : MonoBehaviour
{
	public TestUserPrebs()
	{

	}


	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}
}
