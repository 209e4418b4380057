/*
 * Deactivates its own GameObject delay seconds after Start.
 */
using UnityEngine;

public class DisableGameObject : MonoBehaviour {

	public float delay;
	// Use this for initialization
	void Start () {
		Invoke("DisableObj",delay);		
	}

	void DisableObj(){
		this.gameObject.SetActive(false);
	}
}
