/*
 * Disables itself in Awake, so Start and Update never run unless it is re-enabled.
 */
using UnityEngine;

public class CTDisable : MonoBehaviour
{
	private void Awake()
	{
		enabled = false;
	}
}
