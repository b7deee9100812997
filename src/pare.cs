/*
 * Component whose Start and Update are empty.
 */
using UnityEngine;

public class pare : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
	}
}
