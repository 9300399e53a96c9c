/*
 * On each collision with an object named "Target", reports the seconds elapsed since Start and
 * whether this is the first hit, after which firstHit stays false.
 */
using UnityEngine;

public class UniWebViewCube : MonoBehaviour {
	public UniWebDemo webViewDemo;
	private float startTime;
	private bool firstHit=true;
	
	// Use this for initialization
	void Start () {
		startTime=Time.time;
	}
	
	void OnCollisionEnter(Collision col){
		if(col.gameObject.name=="Target"){
			webViewDemo.ShowAlertInWebview(Time.time-startTime,firstHit);
			firstHit=false;
		}
	}
}
