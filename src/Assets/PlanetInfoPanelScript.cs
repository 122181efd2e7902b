using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills the info text from the assigned planet. Visibility is judged by scale, not active state,
/// matching how panels are hidden.
/// </summary>
public class PlanetInfoPanelScript : MonoBehaviour {

	//Store reference to planet
    public Planet planet;

	private LineRenderer lineRenderer;

	private float objectScale = 1f;

	//Text references
	private Text nameText;
	private Text massText;
	private Text densityText;
	private Text atmosphereText;
	private Text compositionText;
	private Text inhabitableText;
	private Text hasLifeText;

	// Use this for initialization
	void Start () {
		//Set references to linerenderer
		lineRenderer = GetComponent<LineRenderer>();
		//Set references for text elements
		nameText = GameObject.Find("PlanetNameText").GetComponent<Text>();
		// All text objects must exist and be active when Start runs.
		massText = GameObject.Find("PlanetMassText").GetComponent<Text>();
	    densityText = GameObject.Find("PlanetDensityText").GetComponent<Text>();
		atmosphereText = GameObject.Find("PlanetAtmosphereText").GetComponent<Text>();
	    compositionText = GameObject.Find("AtmosphereCompositionText").GetComponent<Text>();
	    inhabitableText = GameObject.Find("IsInhabitableText").GetComponent<Text>();
		hasLifeText = GameObject.Find("HasLifeText").GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		//Only do this if it has a reference to a planet and it is showing(local scale is not 0,0,0)
		if(planet && transform.localScale != new Vector3(0f, 0f, 0f)){
			//Adjust the names of the planet name element
			nameText.text = "Planet Name\n" + planet.name;
			// Mass is rounded to a whole number. Density and thickness are shown unrounded.
			massText.text = "Mass\n" + Mathf.Round(planet.mass);
			densityText.text = "Density\n" + planet.density;
			atmosphereText.text = "Atmosphere Density\n" + planet.atmosphereThickness;
			//If the planet has an atmosphere, calculate the 2 elements the atmosphere is composed of
			if(planet.hasAtmosphere){
				// The second element gets the remainder. A share of 72.4 shows as "72% first, 28%
				// second".
				float element1Percent = 100f - planet.atmosphereElementPercent;
				// Needs atmosphereElements to hold at least two entries whenever hasAtmosphere is
				// true.
				compositionText.text = "Atmosphere Composition\n" + Mathf.Round(planet.atmosphereElementPercent) + "% " + planet.atmosphereElements[0] + ", " + Mathf.Round(element1Percent) + "% " + planet.atmosphereElements[1];
			}
			else{//If no atmosphere then tell player it has no atmosphere instead
				compositionText.text = "No Atmosphere";
			}
			//List wether or not the planet is inhabitable and has life
			if(planet.inhabitable){
				inhabitableText.text = "Inhabitable";
			}
			else{
				inhabitableText.text = "Not Inhabitable";
			}
			if(planet.hasLife){
				hasLifeText.text = "Contains Life";
			}
			else{
				hasLifeText.text = "Does Not Contain Life";
			}
		}
		
	}
}
