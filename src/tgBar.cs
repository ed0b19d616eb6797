/*
 * Fill bar: Set or Add changes current, clamps it to 0..max, then fills the Image by current/max,
 * so 40 of 100 gives 0.4.
 */
using UnityEngine;
using UnityEngine.UI;

public class tgBar : MonoBehaviour{
private float f;
private Image img;

public int current  = 100;
public int max  = 100;
	
void Awake (){
img = GetComponent<Image>();
}

public void Upd (){
	if(current > max) current = max;
	else if(current < 0) current = 0;
	
	img.fillAmount = (float)current/max;
	
}

public void Set (int x){
	current = x;
	Upd();
}

public void Add (int x){
	current  += x;
	Upd();

}

}
