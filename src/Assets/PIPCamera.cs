using UnityEngine;

public class PIPCamera : MonoBehaviour {

	private GameObject player;

	// Use this for initialization
	void Start () {
		//Set up player reference
		player = GameObject.Find("Player");
	}
	
	// Update is called once per frame
	void Update () {
		//Set picture in picture camera position to the player's position with a fixed Z position
		transform.position = new Vector3(player.transform.position.x, player.transform.position.y, -1000f);
	}
}
