/*
 * Kills any Player that enters this trigger, ending the round through Die.
 */
using UnityEngine;

public class Pointes : MonoBehaviour {

	void Start () {
	}

	void Update () {
        
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            other.GetComponent<Player>().Kill();
        }
    }

}
