using UnityEngine;

/// <summary>
/// A traffic car: drives at a steady speed toward the next waypoint of its route, facing it, then
/// the one after, round the route; isReverse takes the route backwards.
/// </summary>
public class CarBot : MonoBehaviour {
	public Transform[] path;
	public int currentWpIdx;
	public bool isReverse;
	public float speed = 10f;

	void Update () {
		int next = (currentWpIdx + (isReverse ? path.Length - 1 : 1)) % path.Length;
		transform.LookAt(path[next]);
		transform.position = Vector3.MoveTowards(transform.position, path[next].position, speed * Time.deltaTime);
		if (transform.position == path[next].position) {
			currentWpIdx = next;
		}
	}
}
