using UnityEngine;

public class finishObj : MonoBehaviour {

	void unnecessary()
	{
		Invoke("DestroyWait",1);
	}
	
	void DestroyWait()
	{
		Destroy(this.transform.gameObject);
	}
}
