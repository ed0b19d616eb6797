using UnityEngine;


/*  This is a simple delayed destroy script. It destroys the gameobject it is attached to after the defined amount of
	time (in seconds) has gone by.	*/


public class Destroyer : MonoBehaviour {
	public float life = 1.0f;
	/// <summary>
	/// The object is destroyed on the first frame after life drops below zero.
	/// </summary>
	void Update () {
		life -= Time.deltaTime;
		if(life < 0)Destroy(gameObject);
	}
}
