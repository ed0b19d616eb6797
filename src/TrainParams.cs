using Common;
using UnityEngine;

/// <summary>
/// A train of the garage: its name, price and picture, whether it is owned, its four upgradeable
/// parameters and the capacity level of each of its three carriages.
/// </summary>
[System.Serializable]
public class TrainParams {
	public string name;
	public int price;
	public Sprite sprite;
	public bool isOwned;
	public TrainParameter engine = new TrainParameter();
	public TrainParameter brakes = new TrainParameter();
	public TrainParameter maxSpeed = new TrainParameter();
	public TrainParameter carriages = new TrainParameter();
	public int[] carriagesCapacity = new int[3];
}
