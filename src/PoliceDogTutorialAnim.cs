/*
 * Blinks this object's mesh renderer on and off, flipping its visibility every animSpeed seconds
 * of scaled Unity time; with the default 0.5 it shows for half a second, then hides for half a
 * second.
 */
using UnityEngine;

public class PoliceDogTutorialAnim : MonoBehaviour {
    public float animSpeed = 0.5f;
    private MeshRenderer myMesh;
    private float currentTime;
    private bool toZero;
	// Use this for initialization
    protected void Awake()
    {
        myMesh = gameObject.GetComponent<MeshRenderer>();
        toZero = true;
    }
	// Update is called once per frame
	protected void Update () 
    {
        currentTime += Time.deltaTime;
        if (currentTime >= animSpeed)
        {
            myMesh.enabled = !myMesh.enabled;
            currentTime = 0;
        }
	}
}
