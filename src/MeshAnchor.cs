/*
 * Stretches the object's x scale so that its width follows the screen's aspect ratio, measured
 * against a width/height design ratio, and recomputes it on every UI screen resize.
 */
using UnityEngine;

public class MeshAnchor : MonoBehaviour
{
	public float width;

	public float height;

	private float ratio;

	private Transform myTransform;

	private Vector3 defaultLocalScale;

	private void Start()
	{
		myTransform = transform;
		defaultLocalScale = myTransform.localScale;

		ratio = width / height;
		UICamera.onScreenResize += ScreenSizeChanged;
		executeScale();
	}

	private void OnDestroy()
	{
		UICamera.onScreenResize -= ScreenSizeChanged;
	}

	private void ScreenSizeChanged()
	{
		executeScale();
	}

	private void executeScale()
	{
		// The 1f forces float division; e.g. a 16:9 design (1.78) on a 4:3 screen (1.33) scales x
		// by 0.75.
		float screenRatio = Screen.width * 1f / Screen.height;
		myTransform.localScale = new Vector3(defaultLocalScale.x * (screenRatio / ratio), defaultLocalScale.y, defaultLocalScale.z);
	}
}
