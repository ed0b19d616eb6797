/*
 * Hides every object listed in testGameObjects when the scene starts.
 */
using UnityEngine;

public class TestActivator : MonoBehaviour {
    [SerializeField]
    private GameObject[] testGameObjects = null;

	void Start () {
        foreach(GameObject obj in testGameObjects) {
            obj.SetActive(false);
        }
	}
}
