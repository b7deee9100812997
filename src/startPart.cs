using UnityEngine;

public class startPart : MonoBehaviour {

	// Use this for initialization
	void Start () {
		



	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Ten seconds after the car leaves, the whole parent piece is destroyed.
	/// </summary>
	void OnTriggerExit(Collider other){
		if(other.gameObject.tag=="car"){
			Invoke("DestroyInvoke",10f);
		}
	}

	void DestroyInvoke(){
		Destroy(transform.parent.gameObject);
	}

}
