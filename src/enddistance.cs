/*
 * Empty marker whose transform trainCar reads as a car's rear end.
 */
using UnityEngine;

public class enddistance : MonoBehaviour {
	
}
