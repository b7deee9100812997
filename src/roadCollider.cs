/*
 * Watches a road piece for the object tagged "car". On entry it sets onTrigger and sends
 * ExFillPart to the grandparent, passing the parent piece. After the car leaves, it schedules
 * delInvoke. getCar runs one second after Start and caches the active car from the LoopManager's
 * endlessManager; delInvoke depends on that cached car. delInvoke sends DeletePart to the parent
 * once the car is more than 70 units away, and otherwise checks again every 5 seconds.
 */
using UnityEngine;

public class roadCollider : MonoBehaviour
{
		GameObject carobj;
		public bool onTrigger;
		int triggerCount;
		GameObject loopManager;
		System.Timers.Timer delTime;
		bool delTimeEn;

		void OnDisable ()
		{
		}

		// Use this for initialization
		void Start ()
		{
				triggerCount = 0;
				Invoke ("getCar", 1f);
		}

		void StartTimer ()
		{
				delTime = new System.Timers.Timer ();

				delTime.Interval = 2;
				delTime.Elapsed += new System.Timers.ElapsedEventHandler (delTime_Elapsed);
				delTime.Start ();
		}

		void delTime_Elapsed (object sender, System.Timers.ElapsedEventArgs e)
		{
				delTimeEn = true;
		}

		void getCar ()
		{

				loopManager = GameObject.Find ("LoopManager");
				carobj = loopManager.GetComponent<endlessManager> ().activeCar;
		}

		void OnCollisionEnter (Collision collision)
		{
				if (collision.gameObject.tag == "car") {
						onTrigger = true;
						transform.parent.parent.gameObject.SendMessage ("ExFillPart", transform.parent.gameObject);
				}
		}

		void OnTriggerEnter (Collider collision)
		{
				if (collision.gameObject.tag == "car") {
						onTrigger = true;
						transform.parent.parent.gameObject.SendMessage ("ExFillPart", transform.parent.gameObject);
				}
		}

		void OnCollisionExit (Collision collisionInfo)
		{
				if (collisionInfo.gameObject.tag == "car") {

						// The first distance check comes 15 seconds after a collision exit, but
						// only 7 seconds after a trigger exit.
						Invoke ("delInvoke", 15f);
				}
		}

		void OnTriggerExit (Collider collisionInfo)
		{
				if (collisionInfo.gameObject.tag == "car") {
						Invoke ("delInvoke", 7f);
				}
		}

		void delInvoke ()
		{

				float distance = Vector3.Distance (transform.position, carobj.transform.position);

				if (distance > 70) {
						transform.parent.gameObject.SendMessage ("DeletePart");
				} else {
						Invoke ("delInvoke", 5f);
				}
		}
	
}
