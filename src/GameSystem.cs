using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameSystem : MonoBehaviour {
	public static GameSystem instance;
	public int seedToSetup = 256;
	private bool useSeed = true;
	private bool seedApplied = false;
	private static Hashtable randomIntegers;
	
	void Awake()
	{

		instance = this;
		// Seeds at most once per instance. With the fixed default of 256, each run draws the same
		// sequence.
		if (useSeed && !seedApplied)
		{
	      	setSeed(seedToSetup);
	      	seedApplied = true;
		}
		
	}
  
	public static void setSeed(int _seed){
		Random.seed = _seed;
	}
  
	//Returns a random integer between A and B, handles any negative numbers too
	public static int RandomRange(int min,int max)
	{
		// For ints, max is exclusive: (0, 3) yields 0, 1 or 2.
		return Random.Range(min,max);
	}
	
	//Returns a random int for the key and shifts it when it came up more than allow times in a row
	public static int RandomRange(int min,int max, string key, int allow = 1)
	{
		if (randomIntegers == null)
		{
			randomIntegers = new Hashtable ();
		}
		
		int randomInt = Random.Range (min, max);
		List<int> randomList;

		if (randomIntegers.Contains(key))
		{
			randomList = randomIntegers[key] as List<int>;
			
			int allowCounter = 0;
			foreach(int x in randomList)
			{
				if (randomInt == x)
					allowCounter ++;
			}
			
			// Counts cover the whole history since the last shift, not only consecutive draws.
			// With allow 1 and history [2,2], drawing 2 returns 3, or min if 3 reaches max.
			if (allowCounter > allow)
			{
				randomInt +=1;
				
				if (randomInt >= max)
					randomInt = min;
				
				randomList.Clear();
			}

			randomList.Add(randomInt);
			// Removed and re-added because Hashtable.Add throws on an existing key.
			randomIntegers.Remove(key);
		}
		else
		{
			randomList = new List<int>();
			randomList.Add(randomInt);
		}

		randomIntegers.Add(key, randomList);

		return randomInt;
	}
	
	//Returns a random float between A and B, handles any negative numbers too
	public static float RandomRange(float min,float max)
	{
		// For floats, both ends are inclusive.
		return Random.Range(min,max);
	}
	
	//Map a value from one range to the other
	public static float mapRange(float a1, float a2, float b1, float b2, float s)
	{
		// Linear map: s=5 from 0..10 onto 100..200 gives 150. When a1 equals a2 the float division
		// yields Infinity or NaN.
		return b1 + ((s - a1)*(b2 - b1))/(a2 - a1);
	}

}
