/*
 * Shows one day's sprite in the today slot; the day index is always zero, so dayImages[0] is used.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyReward : MonoBehaviour {
    public Image[] dayImages;
    public Image todayImage;

    public int currentDay;

    void GetCurrentDay() {
        currentDay = 0;
    }
	
	void Start () {
        GetCurrentDay();
        todayImage.sprite = dayImages[currentDay].sprite;
    }
}
