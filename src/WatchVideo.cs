/*
 * Receives press events for its object and does nothing with them.
 */
using UnityEngine;

public class WatchVideo : MonoBehaviour {

    void OnPress(bool pressed)
    {	
        if (pressed)
		{
			
		}
    }
}
