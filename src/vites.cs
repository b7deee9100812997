/*
 * Reads a vertical swipe that begins on a collider tagged "vites" and calls Set_D or Set_R on this
 * object's direksiyon_v1. Update follows one finger by its id, from a Began touch that hits the
 * collider until its Ended or Canceled phase.
 */
using UnityEngine;

public class vites : MonoBehaviour {

	public Camera kamera;
	
	Vector2 startPos = new Vector2(),endPos = new Vector2();
	
	int touchId = -1;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		for(int i=0;i<Input.touchCount ;i++){
			Touch touch = Input.GetTouch(i);
			if(touch.phase == TouchPhase.Began){
				if(TouchIn(touch)){
					touchId = touch.fingerId;
					startPos = touch.position;
				}
				
			}else if(touch.phase == TouchPhase.Moved){
				continue;
			}else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled){
					if(touch.fingerId == touchId){
						touchId = -1;
						
						endPos = touch.position;
					
						// A downward swipe gives a positive value: moving from y 300 to y 280
						// gives 20 and calls Set_D. Movement within 2 pixels does nothing.
						float  y = (startPos.y - endPos.y);
						
						if(y > 2f){
							GetComponent<direksiyon_v1>().Set_D();
						}
						else if (y < -2f){
							GetComponent<direksiyon_v1>().Set_R();
						}
						
					}
				
			}
			
		}
	}
	
	bool TouchIn(Touch drag){
		Ray ray = kamera.ScreenPointToRay(drag.position);
		
		RaycastHit hit;
		
		if(Physics.Raycast(ray.origin, ray.direction, out hit,100f)){
			if(hit.collider.gameObject.tag == "vites"){
				return true;
			}
		}
		return false;
	}
}
