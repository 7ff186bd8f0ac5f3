/*
 * Loads all database tables from file when the scene starts.
 */
using UnityEngine;
using DatabaseExporter;

public class TestData : MonoBehaviour
{
	public TestData()
	{

	}

	void Start()
	{
		DataBaseManager.Instance.LoadTablesFromFile();
	}

	void Update () {
	
	}
}
