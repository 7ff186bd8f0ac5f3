/*
 * Shows an average frames-per-second figure on FrameLabel. Each frame adds timeScale/deltaTime to
 * a sum, and every half second the sum is divided by the frame count and reset.
 */
using UnityEngine;

public class NavControll : MonoBehaviour {
	public UILabel FrameLabel;
	float accum   = 0;
	float frames  = 0;
	float timeleft;
	float updateInterval = 0.5f;


	
	void Start(){
		FrameLabel.text = string.Empty;
		timeleft = updateInterval; 
	}
	void Update (){

		timeleft -= Time.deltaTime;
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		if( timeleft <= 0.0 ){
			FrameLabel.text = "frame is" + (accum / frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0;
			frames = 0;
		}
		

	}
}
