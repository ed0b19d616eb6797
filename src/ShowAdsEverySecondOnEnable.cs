/*
 * Calls GBNHZshow.Instance.Show on every third enable, counted across all instances.
 */
using UnityEngine;

public class ShowAdsEverySecondOnEnable : MonoBehaviour
{
	public static int adsCounter = 0;
	
	void OnEnable()
	{
		adsCounter++;
		if(adsCounter % 3 == 0) //every third
		{
			GBNHZshow.Instance.Show();
		}
	}
}
