/*
 * A trigger that reacts only to colliders tagged BusHead and, per inspector flags, closes its
 * station, opens it, or queues it as the next station.
 */
using UnityEngine;

public class StationActivator2 : MonoBehaviour {
	[SerializeField] Station station;
	[SerializeField] bool deactivator;
	[SerializeField] bool nextStationActivator;

	void OnTriggerEnter(Collider col) {
		if (col.CompareTag("BusHead")) {
			// deactivator takes priority when both flags are set.
			if (deactivator) {
				station.Deactivate ();
				Control.Instance.spawnp = false;
				Control.Stantion = false;
				Control.Instance.CloseDoor();
				Control.Instance.DeactivateStation();
			} else {
                if(!nextStationActivator) {
                    station.Activate();
                    Control.Stantion = true;
                    Control.Instance.StationActive ();
				} else if (nextStationActivator) {
					Control.Instance.nextStation = station;
				}
			}
		}
	}
}
