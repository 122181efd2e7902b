using UnityEngine;

//Player movement script
public class PlayerMovement : MonoBehaviour {

	//Player's rigidbody
	private Rigidbody2D rigid;

	//Particle systems 
	//One for the rocket fire, one for burning through an atmosphere
	[SerializeField]
	private ParticleSystem rocketFire;
	[SerializeField]
	private ParticleSystem atmosphereBurn;

	//Values for the 2 forces the player is manipulated by
	private float rocketForce = 200;
	private float rotForce = 100f;

	float atmosphereBurnIntensity = 100;

	//Timewarp mode
	public int TimewarpMode = 1;

	// Use this for initialization
	void Start () {
		//Set up reference to the rigidbody thats attached
		rigid = GetComponent<Rigidbody2D>();
	}
	
	//Lots of stuff in Update
	void Update () {
		//Propulsion force based on button clicked
		rigid.AddForce(transform.up * rocketForce * Input.GetAxis("Throttle") * Time.deltaTime);

		//Particles for the rocket fire
		rocketFire.emissionRate = Input.GetAxis("Throttle") * 100;
		rocketFire.startSize = Input.GetAxis("Throttle") * 0.2f;

		//Particles for burning through an atmosphere, based on speed and drag
		if(rigid.velocity.magnitude * rigid.drag > 0.15f){
			atmosphereBurn.emissionRate = rigid.drag * atmosphereBurnIntensity * rigid.velocity.sqrMagnitude / 20;
			atmosphereBurn.startSize = Mathf.Clamp(rigid.velocity.sqrMagnitude * rigid.drag * atmosphereBurnIntensity / 600, 0f, 2f);
			atmosphereBurn.startSpeed = rigid.velocity.magnitude * rigid.drag * atmosphereBurnIntensity / 10;
		}
		else{
			atmosphereBurn.emissionRate = 0;
		}

		//Timewarp override can be used to escape a planet if you use it to slow down, see below
		if (Input.GetButtonDown("Timewarp")){
			//If the period key is held, increment the value of the timewarp mode up, else, timewarp mode goes down
			if (Input.GetKey(".")){
				TimewarpMode++;
			}
			else{
				TimewarpMode--;
			}
		}
		switch (TimewarpMode){
			case -1:
				//Stop time if case is -1 and set it to 0
				Time.timeScale = 0;
				TimewarpMode = 0;
				break;
			case 0:
			    //Stop time if case is 0
				Time.timeScale = 0;
				break;
			case 1:
			    //Normal time flow if case is 1
				Time.timeScale = 1;
				break;
			case 2:
			    //Speed up time if case is 2
				Time.timeScale = 2;
				break;
			case 3:
			    //Speed up time more if case is 3
				Time.timeScale = 4;
				break;
			case 4:
			    //Speed up time even more if case is 4
				Time.timeScale = 8;
				break;
			default:
			    //If time mode value exceeds 4, set it back to 4
				TimewarpMode = 4;
				break;
		}

		//Rotation force based on axis
		rigid.AddTorque(Input.GetAxis("Horizontal") * - rotForce * Time.deltaTime);

		//Wrap the player around from wherever the player is, flips if the threshold on any axis is crossed
		if(transform.position.x > 3000){
			transform.position = new Vector3(-3000f, transform.position.y, transform.position.z);
		}
		if(transform.position.x < -3000){
			transform.position = new Vector3(3000f, transform.position.y, transform.position.z);
		}
		if(transform.position.y > 3000){
			transform.position = new Vector3(transform.position.x, -3000f, transform.position.z);
		}
		if(transform.position.y < -3000){
			transform.position = new Vector3(transform.position.x, 3000f, transform.position.z);
		}
	}
}
