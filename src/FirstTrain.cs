/*
 * Publishes itself as a static instance on Awake and gathers the transforms under its
 * TrainsPosGroup child.
 */
using UnityEngine;

public class FirstTrain : MonoBehaviour {
    public static FirstTrain instance;

    public Transform[] trainsPositions;

	void Awake () {
        instance = this;
        trainsPositions = transform.Find("TrainsPosGroup").GetComponentsInChildren<Transform>();
    }

    void Update() {
        
    }
}
