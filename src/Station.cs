/*
 * Controls one station's passengers and its campos object. Start records each child of People with
 * its position and hides them all; Activate returns every passenger to its recorded spot and shows
 * them; Deactivate hides them again. Start must run before Activate or Deactivate, since it fills
 * both arrays.
 */
using UnityEngine;

public class Station : MonoBehaviour {
	GameObject[] bots;
	Vector3[] originalPositions;

	void Start () {
		Transform peopleGroup = transform.Find ("People");
		bots = new GameObject[peopleGroup.childCount];
		originalPositions = new Vector3[bots.Length];
		for (int i = 0; i < peopleGroup.childCount; i++) {
			bots [i] = peopleGroup.GetChild (i).gameObject;
			originalPositions [i] = bots [i].transform.position;
			bots [i].SetActive (false);
		}

		transform.Find ("campos").gameObject.SetActive (false);
	}

	public void Activate() {
		for (int i = 0; i < bots.Length; i++) {
			bots [i].transform.position = originalPositions [i];
			bots [i].SetActive (true);
		}
		transform.Find ("campos").gameObject.SetActive (true);
	}

	public void Deactivate() {
		for (int i = 0; i < bots.Length; i++) {
			bots [i].SetActive (false);
		}
		transform.Find ("campos").gameObject.SetActive (false);
	}
}
