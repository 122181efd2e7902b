using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Main menu controller. Every lookup uses GameObject.Find, so the scene must contain active
/// objects with these exact names, or the first use throws.
/// </summary>
public class MenuSetup : MonoBehaviour {

	private GameObject Player;

	private GameObject ResolutionText;
	private GameObject ResolutionSlider;
	private GameObject DistanceText;
	private GameObject DistanceSlider;

	// Use this for initialization
	void Start () {
		//Hide options panel
		HidePanel("OptionsPanel");
		//Set up references to player and give it initial velocity
		Player = GameObject.Find("Player");
		// Gives the menu player an upward speed of 9.55 units per second, so the menu planet's
		// pull bends it into motion from the first frame.
		Player.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 9.55f);
		//References for all text and slider elements
		ResolutionText = GameObject.Find("ResolutionValue");
		ResolutionSlider = GameObject.Find("ResolutionSlider");
		DistanceText = GameObject.Find("DistanceValue");
		DistanceSlider = GameObject.Find("DistanceSlider");
		//Update references to how the sliders are set to last time the game was played
		ResolutionSlider.GetComponent<Slider>().value = PlayerPrefs.GetFloat("PathResolution", ResolutionSlider.GetComponent<Slider>().value);
		// Saved values win when present. Otherwise the slider's own scene value is used as the
		// default, so a first run keeps the scene setting.
		DistanceSlider.GetComponent<Slider>().value = PlayerPrefs.GetFloat("PathDistance", DistanceSlider.GetComponent<Slider>().value);
		//Set the player's projection distance to the value of the distance slider
		Player.GetComponent<ProjectilePath>().circleAmount = DistanceSlider.GetComponent<Slider>().value;
		//Ramdomly set planet color for the keep planet
		GameObject.Find("Planet2D").GetComponent<SpriteRenderer>().color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
		//Give the keep planet mass
		GameObject.Find("Planet2D").GetComponent<Planet>().mass = 4000f;
	}

	// Update is called once per frame
	void Update () {
		//Make sure the keep planet has mass
		GameObject.Find("Planet2D").GetComponent<Planet>().mass = 4000f;
		//Set up references for slider values, and what the sliders are set to
		float distanceValue = DistanceSlider.GetComponent<Slider>().value;
		// Both values are written to PlayerPrefs every frame under the keys ProjectilePath reads
		// in its Start, so the game scene opens with these settings.
		float resolutionValue = ResolutionSlider.GetComponent<Slider>().value;
		ResolutionText.GetComponent<Text>().text = ResolutionSlider.GetComponent<Slider>().value.ToString();
	    DistanceText.GetComponent<Text>().text = DistanceSlider.GetComponent<Slider>().value.ToString();

		//Update settings ingame
		Player.GetComponent<ProjectilePath>().circleAmount = distanceValue;
		Player.GetComponent<ProjectilePath>().pathResolution = resolutionValue;

		//Save settings so they can be reloaded later when game is opened again
		PlayerPrefs.SetFloat("PathDistance", distanceValue);
		PlayerPrefs.SetFloat("PathResolution", resolutionValue);
	}

	//Load the game scene
	public void LoadGame(){
		// The name must match a scene added to the build settings.
		SceneManager.LoadScene("Game");
	}

	//Quit the game
	public void QuitGame(){
		Application.Quit();
	}

	//Show the currently selected panel
	public void ShowPanel(string panelName){
		GameObject.Find(panelName).transform.localScale = new Vector3(1f, 1f, 1f);
	}

	//Hide the curerntly selected panel
	public void HidePanel(string panelName){
		// Hides by zero scale rather than deactivating, because GameObject.Find only finds active
		// objects and ShowPanel must still find it.
		GameObject.Find(panelName).transform.localScale = new Vector3(0f, 0f, 0f);
	}

	

}
