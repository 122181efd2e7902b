using UnityEngine;

/// <summary>
/// Pulls the player with an inverse-square force within 200 units, and sets the player's drag while
/// it is inside the atmosphere.
/// </summary>
public class Planet : MonoBehaviour {

	//Attract the player when she gets close
	private GameObject player;
	private GameObject planetInfoPanel;
	private GameObject atmosphere;

	private float planetSize;

	//Attraction variables passed to players attract function
	public float mass;

	public float density;

	//Stuff passed to planet info panel script
	public bool hasAtmosphere;

	public float atmosphereThickness;

	public float atmosphereRange;

	public string[] atmosphereElements;

	public float atmosphereElementPercent;

	public bool inhabitable = false;

	public bool hasLife = false;

	// Use this for initialization
	void Start () {
		//Set the density and mass
		density = Random.Range(0.5f, 1.5f);
		// Mass is scale x by scale y / 1.5 x density. A 60-unit planet with density 1 gives 60 *
		// 60 / 1.5 = 2400.
		mass = transform.localScale.x * transform.lossyScale.y / 1.5f * density;

		//Set references to the player, info panel
		player = GameObject.Find("Player");
		planetInfoPanel = GameObject.Find("PlanetInfoPanel");
		//Hide the info panel
		planetInfoPanel.transform.localScale = new Vector3(0f, 0f, 0f);
		//If the planet should have an atmosphere, set references to necessary objects
		if(hasAtmosphere){
			// Expects the atmosphere to be child 0. PlanetSpawner parents the atmosphere prefab to
			// the planet.
			atmosphere = transform.GetChild(0).gameObject;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Runs in FixedUpdate so the force is added once per physics step.
	/// </summary>
	void FixedUpdate(){
		//If the player is close to the planet
		if((player.transform.position - transform.position).magnitude < 200f){
			//Apply the force on the player using mass and distance
			Vector2 distanceValue = new Vector2(transform.position.x - player.transform.position.x, transform.position.y - player.transform.position.y);
			// Force is mass / distance². With mass 2400 at 40 units that is 2400 / 1600 = 1.5.
			player.GetComponent<Rigidbody2D>().AddForce(distanceValue.normalized * mass / distanceValue.sqrMagnitude);
			//If the player is close to or inside the atmosphere
			if(hasAtmosphere && (player.transform.position - transform.position).magnitude < atmosphere.transform.lossyScale.x * 10){
				//Make the player have resistance in the atmosphere
				player.GetComponent<Rigidbody2D>().drag = atmosphereThickness * 0.01f * mass / distanceValue.sqrMagnitude;
			}
			else{
				//Remove resistance from player
			    player.GetComponent<Rigidbody2D>().drag = 0;
			}
		}
	}
	//When clicking on a planet
	void OnMouseUp(){
		//Ray cast from camera to planet, it is static so I didnt have to refernce the camera manually
		Physics2D.Raycast(transform.position, Camera.main.transform.position - transform.position);
		//zoom in the camera on the planet and show the info panel
		StartCoroutine(Camera.main.GetComponent<CameraMovement>().MoveToPosition(gameObject, -transform.localScale.x + -200, 10));
		// The panel reads this planet every frame while it is visible, so assigning it is enough
		// to refresh the text.
		planetInfoPanel.GetComponent<PlanetInfoPanelScript>().planet = this;
		planetInfoPanel.transform.localScale = new Vector3(1f, 1f, 1f);
	}

	//When hovering over the planet
	void OnMouseOver(){
		//When clicking right click
		if(Input.GetMouseButtonUp(1)){
			//Reference this script to info panel and show it
			planetInfoPanel.GetComponent<PlanetInfoPanelScript>().planet = this;
		    // Right click shows the panel without moving the camera.
		    planetInfoPanel.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}

}
