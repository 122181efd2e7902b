using UnityEngine;

/// <summary>
/// Builds the random world once at start, then hands the player's ProjectilePath the resulting
/// planet list.
/// </summary>
public class PlanetSpawner : MonoBehaviour {

	private float planetSize;
	private float minPlanetSize = 30f;
	private float maxPlanetSize = 100f;
	private float minAtmosphereThickness = 0.5f;
	private float maxAtmosphereThickness = 5f;
	private float minAtmosphereRange = 0.06f;
	private float maxAtmosphereRange = 0.1f;

	//Name generator
	//These build the string of characters for the planet's name
	private string[] nameParticles = new string[1000];

	private string[] consonants;
	private string[] vowels;

	//Element arrays
	private string[] elements;
	private float[] elementPercents;

	// Use this for initialization
	void Start () {

		//Element arrays and percentages
		elements = new string[]{"Hydrogen", "Helium", "Oxygen", "Carbon Dioxide", "Nitrogen", "Methane"};
		elementPercents = new float[]{40f, 20f, 10f, 10f, 10f, 10f};

		//The consonants and vowels that are used to build planet names.
	    vowels = new string[]{"a", "e", "i", "o", "u", "y"};
		consonants = new string[]{"b", "c", "d", "f", "g", "h", "k", "l", "m", "n", "p", "r", "s", "t", "v", "z"};
		//Here is where the name elements are put together and stored in the name particles array
		for(int i = 0; i < nameParticles.Length; i++){
			// About 70% of particles are consonant-vowel-consonant. The rest are consonant-vowel.
			if(Random.Range(0f, 100f) < 70f){
				nameParticles[i] = consonants[Random.Range(0, consonants.Length - 1)] + vowels[Random.Range(0, vowels.Length - 1)] + consonants[Random.Range(0, consonants.Length - 1)];
			}
			else{
				nameParticles[i] = consonants[Random.Range(0, consonants.Length - 1)] + vowels[Random.Range(0, vowels.Length - 1)];
			}
		}
		//Create the world
		CreateWorld(3000f, 100, 200f, 20f, 50f);
		//Find the planets
		GameObject.Find("Player").GetComponent<ProjectilePath>().planets = GameObject.FindGameObjectsWithTag("Planet");
	}

	//Spawn the planets inside a square of +/- worldSize, give them names, colors, sizes, atmospheres and life
	void CreateWorld(float worldSize, int numberOfPlanets, float PlanetSeperation, float atmosphereChance, float lifeChance){
		//Load planet prefab
		Object loadPlanet = Resources.Load("Planet2D");
		//Loop through for each planet that needs to be made
		for(int i = 0; i < numberOfPlanets; i++){
			//Instantiate a planet in a random location
			GameObject planet = Instantiate(loadPlanet, new Vector3(Random.Range(worldSize * -1, worldSize), Random.Range(worldSize * -1, worldSize), -130f), Quaternion.identity) as GameObject;
			//Name the planet using 1-3 random selections from the name particles thats built to look like 0-1 vowels, 1-2 name particles, 0-1 vowels, this results in a longer random looking name
			string planetName = string.Empty;
			// The bound is rolled again on each pass, so the loop runs once or twice, never more.
			for(int j = 0; j < Random.Range(1, 3); j++){
		        if(Random.Range(0f, 100f) < 25f){
					planetName += vowels[Random.Range(0, vowels.Length - 1)];
				}
				planetName += nameParticles[Random.Range(0, nameParticles.Length - 1)];
				if(Random.Range(0f, 100f) < 25f){
					planetName += vowels[Random.Range(0, vowels.Length - 1)];
				}
			}
			// Capitalises the first letter. The name is never empty, because every pass appends a
			// particle of at least two letters.
			planet.name = planetName.Substring(0, 1).ToUpper() + planetName.Substring(1, planetName.Length - 1);
			//Select a random color for the planet
			Color planetColor = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
			//Set the planet's color to the random color
			planet.GetComponent<SpriteRenderer>().color = planetColor;
			//Set a random scale for the planet
			planetSize = Random.Range(minPlanetSize, maxPlanetSize);
			// Uniform scale from 30 to 100. Planet.Start computes mass from this scale after this
			// method returns.
			planet.transform.localScale = new Vector3(planetSize, planetSize, planetSize);
			//If there needs to be an atmosphere, get the planet's atmosphere children component and set it up
			if(Random.Range(0f, 100f) <= atmosphereChance){
			    // atmosphereChance is a percentage, so 20 gives roughly one planet in five.
			    planet.GetComponent<Planet>().hasAtmosphere = true;
				//Set atmosphere thickness using random value from range
			    float atmosphereThickness = Random.Range(minAtmosphereThickness, maxAtmosphereThickness);
				// The range set next is sqrt(thickness) / 20. Thickness 4 gives 0.1; as a child of
				// a 60-unit planet that is 6 units, which Planet multiplies by 10 into a 60-unit
				// drag radius.
				planet.GetComponent<Planet>().atmosphereThickness = atmosphereThickness;
				//Set atmosphere range
				planet.GetComponent<Planet>().atmosphereRange = Mathf.Sqrt(atmosphereThickness) / 20;
				//Load atmosphere prefab as obeject type
				Object loadAtmosphere = Resources.Load("Atmosphere");
				//Create atmosphere game object
				GameObject loadAtm = Instantiate(loadAtmosphere, planet.transform) as GameObject;
				//Move atmosphere to right place using planet object's transform
				loadAtm.transform.position = new Vector3(planet.transform.position.x, planet.transform.position.y, planet.transform.position.z + 1);
				//Set local scale of atmosphere using planet's atmosphere range value
				loadAtm.transform.localScale = new Vector3(planet.GetComponent<Planet>().atmosphereRange, planet.GetComponent<Planet>().atmosphereRange, planet.GetComponent<Planet>().atmosphereRange);
				//Set atmosphere color to planet's color, then make the alpha the same as the atmosphere thickness
				loadAtm.GetComponent<SpriteRenderer>().color = new Color(planetColor.r, planetColor.g, planetColor.b, atmosphereThickness / maxAtmosphereThickness);

				//Create atmosphere composition array
				string[] atmosphereComposition = new string[]{string.Empty, string.Empty};
				//Loop through until each slot in array has a value
				while(atmosphereComposition[1] == string.Empty){
					//Create a random value, select a random element from the elements array
					float randomElement = Random.Range(0f, 100f);
					// A drawn element is kept only if the roll falls under its percent. The first
					// slot takes any kept element, and the second must differ from it. The loop
					// ends only once the second slot is filled.
					int randomElementInArray = Random.Range(0, elementPercents.Length - 1);
					//If the random range from earlier is lower than the element chose,   and if the first slot is empty
					if(elementPercents[randomElementInArray] > randomElement && atmosphereComposition[0] == string.Empty){
						//store current element in array at index 0
						atmosphereComposition[0] = elements[randomElementInArray];
					}//If the random range from earlier is lower than the element chose, and the element chosen isnt the same as the element in the first slot
					else if(elementPercents[randomElementInArray] > randomElement && elements[randomElementInArray] != atmosphereComposition[0]){
						//Store new element at index 1
						atmosphereComposition[1] = elements[randomElementInArray];
					}
				}
				//Pass atmosphere composition to planet
				planet.GetComponent<Planet>().atmosphereElements = atmosphereComposition;
				//Set the atmosphere composition percent to a random value between 50 and 100
				planet.GetComponent<Planet>().atmosphereElementPercent = Random.Range(50f, 100f);

				//Check a bunch of stuff to see if the planet is inhabitable, if they do then make the planet inhabitable, then use life chance to see if it has life on it or not
				if(planet.GetComponent<Planet>().atmosphereThickness > 1.5f && atmosphereComposition[0] == "Oxygen" && atmosphereComposition[1] != "Carbon Dioxide" && planet.GetComponent<Planet>().atmosphereElementPercent < 60){
					//inhabitable
					planet.GetComponent<Planet>().inhabitable = true;
					// lifeChance is a percentage and is only rolled for inhabitable planets.
					if(Random.Range(0f, 100f) < lifeChance){
						//Has Life
						planet.GetComponent<Planet>().hasLife = true;
					}
				}
				else if(planet.GetComponent<Planet>().atmosphereThickness > 1.5f && atmosphereComposition[1] == "Oxygen" && atmosphereComposition[0] != "Carbon Dioxide" && planet.GetComponent<Planet>().atmosphereElementPercent > 40){
				    //Inhabitable
					planet.GetComponent<Planet>().inhabitable = true;
				    // The first slot's share is 50 to 100, so oxygen in the second slot ends up
				    // with at most 50%.
				    if(Random.Range(0f, 100f) < lifeChance){
						//Has life
						planet.GetComponent<Planet>().hasLife = true;
					}
				}
			}

			//Keep moving the planet to a random location until the closest other planet is at least the planet seperation away
			GameObject[] planets = GameObject.FindGameObjectsWithTag("Planet");
			// Starting at 0 forces at least one placement pass. The placement below discards the
			// spawn position.
			float closestDistance = 0;

			if(planets.Length == 0){
				closestDistance = 10000;
			}
		    while(closestDistance < PlanetSeperation){
				planet.transform.position = new Vector3(Random.Range(worldSize * -1, worldSize), Random.Range(worldSize * -1, worldSize), -130f);
				// Reset to 1000, so a planet with no neighbour closer than that is accepted.
				// PlanetSeperation must stay below 1000 or this loop never exits.
				closestDistance = 1000;

				for(int j = 0; j < planets.Length; j++){
					float distance = (planet.transform.position - planets[j].transform.position).magnitude;
					// The lookup includes the new planet itself, so it is skipped here.
					if(distance < closestDistance && planets[j] != planet){
						closestDistance = distance;
					}
				}
			}
		}
	}
		// Update is called once per frame
	void Update () {
		
	}
}
