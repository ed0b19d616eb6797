/*
 * Waits fakeLoadingTime seconds, with time scale reset to 1, then loads the Menu scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class tgFakeLoading : MonoBehaviour{
public float fakeLoadingTime;
public float timer;
void Awake (){
Time.timeScale = 1;
timer = 0;
}

void Update (){
	timer += Time.deltaTime;
	if(timer > fakeLoadingTime) Application.LoadLevel("Menu");
}
}
