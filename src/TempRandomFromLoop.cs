/*
 * Tests picking a random list value while discarding rejected values: Start logs the result of a
 * draw from a list of three sixes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TempRandomFromLoop : MonoBehaviour 
{
    public TempRandomFromLoop()
    {
    }

	void Start () 
    {
        Debug.Log("Test started");
        List<int> list = new List<int> { 6,6,6 };
        IList<int> ilist = list;
        int rnd = GetRndFromList(ilist);

        Debug.Log("Result = " + rnd);
	}
	
	void Update () 
    {
	}


    /// <summary>
    /// Draws random indexes and removes any value above 5 from the caller's list itself, until a
    /// value of 5 or less is found, or returns -1 once the list is empty. For {6,6,6} all three are
    /// removed and the result is -1.
    /// </summary>
    private int GetRndFromList(IList<int> numbers)
    {
        while (numbers.Count > 0)
        {
            int idx = UnityEngine.Random.Range(0, numbers.Count);
            int value = numbers[idx];
            if (value > 5)
            {
                numbers.RemoveAt(idx);
            }
            else
            {
                return value;
            }
        }

        return -1;
    }
}
