/*
 * Track piece used by loopScene, with input and output points and their types; Start measures the
 * plane's width and depth from its renderer bounds.
 */
using UnityEngine;

public class loopPart : MonoBehaviour {
	
		public GameObject plane;
		public GameObject pointsIn;
		public GameObject pointsOut;
		
		public GameObject pointLeft;
		public GameObject pointRight;
		
		public int inputType;
		public int outputType;
		
		public int leftType;
		public int rightType;
		
		public bool validStart;
		
		public GameObject car;
		private Vector2 size;

	void Start () {
		size = new Vector2();
        size.x = plane.gameObject.transform.renderer.bounds.size.x;
        size.y = plane.gameObject.transform.renderer.bounds.size.z;
	}
	
	void Update () {
	}
}
