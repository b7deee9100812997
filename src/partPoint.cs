/*
 * One connection point of a track part: its marker object, its type, a taken flag and the point it
 * is linked to.
 */
using UnityEngine;

[System.Serializable]
public class partPoint {

			public GameObject point;
			public int pointType;
			
			public bool status;
			
			public partPoint atachPoint;
}
