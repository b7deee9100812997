/*
 * Destroys its game object one second after RemoveLater is called.
 */
using UnityEngine;

public class finishObj : MonoBehaviour {

	void RemoveLater()
	{
		Invoke("DestroyWait",1);
	}
	
	void DestroyWait()
	{
		Destroy(this.transform.gameObject);
	}
}
