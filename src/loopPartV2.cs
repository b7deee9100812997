/*
 * Describes one reusable track part: its connection points, whether it is in use, and the
 * decoration set it shows for each level. endlessManager.FillPoint asks validPoint whether the
 * part fits, then calls SetLevel, which swaps in the decoration and may put a repair or time item
 * in it. DeletePart frees the part again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class loopPartV2 : MonoBehaviour {

	public List<partPoint> pointList;
	
	public int partType;
	
	
	
	private GameObject car;
	
	public List<GameObject> levels;
	
	public GameObject itemRepair;
	public GameObject itemTime;
	
	public bool master;
	public List<GameObject> childer;
	
	/// <summary>
	/// True while the part is placed in the track; validPoint rejects the part then.
	/// </summary>
	public bool valid=false;
	
	/// <summary>
	/// Shared by all parts: two repair items are placed, then one time item, and the cycle repeats.
	/// </summary>
	static int itemsCount=0;
	
	/// <summary>
	/// A part fits when it is free, has partType 1 whenever type 1 is asked for, and has at least
	/// one point of pointType.
	/// </summary>
	public bool validPoint(int pointType,int _partType) 
	{
		if(valid)
			return false;
		
		if(_partType == 1)
		{
			if(partType != 1)
				return false;
		}
		
		int count =	pointList.Count;
		for(int i =0;i!=count;i++)
		{
			if(pointList[i].pointType == pointType)
			{
				return true;
			}
		}
		return false;
	}
	
	public int GetValidIndex(int pointType) 
	{
		
		int count =	pointList.Count;
		for(int i =0;i!=count;i++)
		{
			if(pointList[i].pointType == pointType)
			{
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Taken points and the points linked to them are marked free, and the part drops to y -500,
	/// out of the track.
	/// </summary>
	public void DeletePart()
	{
	 	for(int i =0;i!=pointList.Count;i++)
	 	{
	 		
	 		if(pointList[i].status)
	 		{
	 			pointList[i].status = false;
	 			if(pointList[i].atachPoint != null)
	 			{
	 				pointList[i].atachPoint.status =false;
	 			}
	 			
	 		}
	 	}
	 	
	 	valid=false;
	 	transform.position = new Vector3(transform.position.x,-500f,transform.position.z);
	}
	
	
	System.Random rnd = new System.Random();
	GameObject levelObj=null;
	/// <summary>
	/// A master part passes the level to its children first. The old decoration is destroyed and
	/// levels[lvl] is instantiated as a child at the part's origin.
	/// </summary>
	public void SetLevel(int lvl)
	{		
		if(master)
		{
			for(int i=0;i!=childer.Count;i++)
			{
				childer[i].GetComponent<loopPartV2>().SetLevel(lvl);
			}
		}
			
		if(levels.Count == 0)
			return;
		
			if(levelObj != null)
				Destroy(levelObj);
		
		levelObj = Instantiate(levels[lvl]) as GameObject;
		levelObj.transform.parent = this.transform;
		levelObj.transform.localPosition  = Vector3.zero;
		levelObj.transform.rotation = Quaternion.identity;
			levelObj.SetActive(true);
		
		// roll is 0 to 99. An item is added for rolls 31 to 64 at level 0 (34 in 100), 36 to 64 at
		// level 1 (29 in 100) and 46 to 64 from level 2 on (19 in 100).
		int roll = rnd.Next(0, 100);
		if(lvl == 0)
		{
			if(roll > 30 && roll <65)
			{
				
				AddRepairItem(levelObj);
			}
		}
		else if(lvl ==1)
		{
			if(roll > 35 && roll <65)
			{
				AddRepairItem(levelObj);
			}
		}
		else if(lvl >=2)
		{
			if(roll > 45 && roll <65)
			{
				AddRepairItem(levelObj);
			}
		}
	}
	
	/// <summary>
	/// Skipped when the GameMode preference is 1. Otherwise it replaces a random child of the
	/// decoration with the item, placed at that child's position.
	/// </summary>
	void AddRepairItem(GameObject lastItem)
	{
		if(PlayerPrefs.GetInt("GameMode",0) == 1)
		{
			return;
		}
		
		int childIndex = rnd.Next(0, lastItem.transform.childCount);
		
		var target = lastItem.transform.GetChild(childIndex).gameObject;
		
		GameObject itemObj;
		if(itemsCount < 2)
		{		
			itemObj = Instantiate(itemRepair, 
			target.transform.position,
			Quaternion.identity) as GameObject;
			itemsCount++;
		}
		else
		{
			itemsCount=0;

			itemObj = Instantiate(itemTime, 
			target.transform.position,
			Quaternion.identity) as GameObject;	
		}
		
		itemObj.transform.parent = target.transform.parent;
		
		Destroy(target);
	}
}
