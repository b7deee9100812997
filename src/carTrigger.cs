/*
 * When a trigger touches a child of an object tagged engel02 or engel03, gives that child a
 * Rigidbody of mass 0.1, once only.
 */
using UnityEngine;

public class carTrigger : MonoBehaviour {
	
	
	
	void OnTriggerEnter(Collider collision)
    {
		if(collision.transform.parent != null)
		{
	        if((collision.transform.parent.gameObject.tag == "engel02") || (collision.transform.parent.gameObject.tag == "engel03"))
			{
				if(collision.gameObject.GetComponent<Rigidbody>() == null)
				{
					collision.gameObject.AddComponent<Rigidbody>();
					collision.gameObject.GetComponent<Rigidbody>().mass = 0.1f;
				}
			}
		}
    }
}
