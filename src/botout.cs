/*
 * Sends a bot toward a random botout-tagged waypoint while the train moves slower than 2,
 * animating it, and removes the bot once the train speeds up or the bot enters a botout trigger.
 */
using UnityEngine;

public class botout : MonoBehaviour {
	NavMeshAgent agent;
	Animator animator;                          // Reference to the animator component.
	private GameObject[] Wp;
	private bool stay;

	// Use this for initialization
	void Start () {
		agent = GetComponent<NavMeshAgent>();
		Wp = GameObject.FindGameObjectsWithTag("botout");
		agent.SetDestination(Wp[Random.Range(0, Wp.Length)].transform.position);
		animator = GetComponent<Animator>();
		agent.speed = 2f;
	}
	
	// Update is called once per frame
	void Update () {
		if(Train.Instance.speed < 2f)
		{
		// A new waypoint is picked on frames 1, 1001, 2001 and so on.
		if(Time.frameCount % 1000 == 1) agent.SetDestination(Wp[Random.Range(0, Wp.Length)].transform.position);
		if(!stay){
			animator.speed = 0.7f;
			animator.SetInteger("switch", 1);
		}else{
			animator.speed = 1f;
			animator.SetInteger("switch",0);
		}
		}else{
			Destroy(gameObject);
		}
	}
	
	void OnTriggerEnter(Collider other){
		if(other.tag == "botout"){
			stay = true;
			Destroy(gameObject);
		}
	}
}
