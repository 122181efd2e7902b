using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraMovement : MonoBehaviour {

	private GameObject player;
	private GameObject mapCamera;
	private Rigidbody2D rigid;

	public bool isFocusing = false;
	private bool isCameraMoving = false;
	public float zoomAmount = -200f;

	// Use this for initialization
	void Start () {
		//Set up references for player and map camera
		player = GameObject.Find("Player");
		mapCamera = GameObject.Find("Map View");
		rigid = player.GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
		//If scrollwheel input detected, add to zoom float
		zoomAmount += Input.GetAxis("Mouse ScrollWheel") * (transform.position.z * -1f/10);
		//Clamp the zoom value so it doesn't go to far in or out
		zoomAmount = Mathf.Clamp(zoomAmount, -500f, -135f);
		Vector3 vel = new Vector3(Mathf.Clamp(rigid.velocity.x, 0f, 15000f), Mathf.Clamp(rigid.velocity.y, 0f, 15000f), 0);
		//If reset camera button is pressed, stop all corutines and set focus bool and zoom value 
		if(Input.GetButtonDown("ResetCam")){
			isFocusing = false;
			StopAllCoroutines();
			zoomAmount = -150f;
	    }
		if(!isFocusing){//If not mid camera move to focus on a plant or other object
			//Move camera position to the players position and velocity
			transform.position = new Vector2(player.transform.position.x, player.transform.position.y);
			transform.position += vel/5;
		}
			
		if(!isCameraMoving){//If not mid camera move to focus on a plant or other object
			//Set camera position using the player X and Y and then the zoom amount for Z
			transform.position = new Vector3(transform.position.x, transform.position.y, zoomAmount);
		}
	}

	public IEnumerator MoveToPosition(GameObject target, float z, float speed){
		//While not at the position, lerp to new position using a time value
		while((new Vector2(transform.position.x, transform.position.y) - new Vector2(target.transform.position.x, target.transform.position.y)).magnitude > 0.1f){
			//Set Bools to tell camera to stop moving manually
	    	isFocusing = true;
			isCameraMoving = true;
			//Lerp to new position usin Time.deltatime and speed as a delay
	    	transform.position = Vector3.Lerp(transform.position, new Vector3(target.transform.position.x, target.transform.position.y, z), Time.deltaTime * speed);
			//Stop until end of frame
			yield return new WaitForEndOfFrame();
		}
		//Allow camera to move in script
		isCameraMoving = false;
		//Change Zoom to different Z value
		zoomAmount = z;
	}
}
