/*
 * Builds a chain of loopPart pieces. Start places parts[0] at the origin. Each later OnContinue
 * adds a random part whose inputType equals the active part's outputType, with its in point placed
 * on the active part's out point.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class loopScene : MonoBehaviour {
	
		
		public List<GameObject> parts;
		private GameObject activePart;
		
		System.Random rnd;

	void Start () {
		rnd = new System.Random();
		OnContinue();
	}
	
	void Update () {
	}
	
	void OnContinue()
	{
		if(!activePart)
		{
			
			GameObject newPart=Instantiate(GetStartPart(), 
				Vector3.zero,
				Quaternion.identity) as GameObject;
			
			activePart=newPart;
			
			newPart.transform.parent = this.transform;
		}else{
		
			GameObject part = GetContinuePart();
			
			
			GameObject newPart=Instantiate(part, 
				Vector3.zero,
				part.transform.rotation
				
				) as GameObject;
				
			Vector3 p = GetSetPoint(newPart);
			newPart.transform.parent = this.transform;
			newPart.transform.position = p;
		
			activePart = newPart;
		
		}
		
	}
	
	GameObject GetStartPart()
	{
		return parts[0];
	}
	
	/// <summary>
	/// Draws random indices until the part's input type matches the active part's output type.
	/// </summary>
	GameObject GetContinuePart()
	{
		int index=0;
		
		do{
			index = rnd.Next(0, parts.Count);
		}while(activePart.GetComponent<loopPart>().outputType 
		!= parts[index].GetComponent<loopPart>().inputType);
		
		Debug.Log(index);
	
		return parts[index];
	}
	
	/// <summary>
	/// Uses local point positions, so the part's rotation is ignored, and height is 0. For example,
	/// an active part at x 10 with its out point at x 5 and a new in point at x -5 gives x = 5 + 10
	/// + 5 = 20.
	/// </summary>
	Vector3 GetSetPoint(GameObject target)
	{
		Debug.Log(activePart.transform.position.x);
		Debug.Log(activePart.GetComponent<loopPart>().pointsOut.transform.localPosition.x);
		Debug.Log("------");
		
		Debug.Log(target.transform.position.x);
		Debug.Log(target.GetComponent<loopPart>().pointsIn.transform.localPosition.x);
		
		
		Vector3 activePos = activePart.transform.position;
		Vector3 outPoint = activePart.GetComponent<loopPart>().pointsOut.transform.localPosition;
		
		Vector3 inPoint = target.GetComponent<loopPart>().pointsIn.transform.localPosition;
		
		return new Vector3(outPoint.x + activePos.x - inPoint.x,0, activePos.z + outPoint.z - inPoint.z);
	}
	
	void extAddPart()
	{
		OnContinue();
	}
	
	void leftPart()
	{

	}
	
	void rightPart()
	{
	
	}
	
	void inf()
	{
		Debug.Log(activePart.transform.forward);
	}
}
