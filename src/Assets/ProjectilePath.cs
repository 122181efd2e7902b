using UnityEngine;

/// <summary>
/// Draws the player's predicted path as a chain of PredictionPoint objects, re-simulated every
/// frame from the player's current state.
/// </summary>
public class ProjectilePath : MonoBehaviour
{
    [SerializeField]
    private GameObject[] circles;
    public GameObject[] planets;
    private Rigidbody2D rigid;
    public float circleAmount = 500;
    public float pathResolution = 50f;

    /// <summary>
    /// Starts at 0, so the first Update always rebuilds the circles spawned in Start.
    /// </summary>
    private float pastCircleAmount;

    private void Start()
    {
        //Load the circle amount and path resolution in from the previous play session
        circleAmount = PlayerPrefs.GetFloat("PathDistance", circleAmount);
        // Same keys that MenuSetup saves.
        pathResolution = PlayerPrefs.GetFloat("PathResolution", pathResolution);
        //Get references to the players rigid body and planets
        rigid = GameObject.Find("Player").GetComponent<Rigidbody2D>();
        planets = GameObject.FindGameObjectsWithTag("Planet");
        //Spawn circle amount
        for (int i = 0; i < circleAmount; i++)
        {
            // One circle per loop pass. A fractional amount rounds up, so 10.5 spawns 11.
            SpawnCircle();
        }
        //Create circle array
        circles = GameObject.FindGameObjectsWithTag("PredictionPoint");
        //Set gradient for the circles as they decend down the prediction path
        SetGradient();
    }

    //Spawn one projectile prediction circle
    private void SpawnCircle()
    {
        // The prefab must sit under a Resources folder and carry the PredictionPoint tag, or the
        // tag lookups miss it.
        Object load = Resources.Load("PredictionPoint");
        Instantiate(load, new Vector3(0, 0, 0), Quaternion.identity);
    }

    //Set the gradient for the projectile prediction lines to a transparency gradient
    void SetGradient()
    {
        //Large float value is first transparency value, decrement as you move through path
        float alphaNumber = 1f;
        // Starts at 1, so circle 0 keeps its prefab scale and colour. Alpha drops 1 / circleAmount
        // per circle: with 500, circle 1 fades from 1.0 to 0.998.
        for(int i = 1; i < circles.Length; i++)
        {
            //Set the local scale of the circle to nothing
            circles[i].transform.localScale = new Vector3(0, 0, 0);
            //Start the color as a smaller number
            circles[i].GetComponent<LineRenderer>().startColor = new Color(0, 1, 1, alphaNumber);
            //Set the end of the gradient to a lower number
            circles[i].GetComponent<LineRenderer>().endColor = new Color(0, 1, 1, alphaNumber - (1 / circleAmount));
            //Decrement the value so the path continuously fades out
            alphaNumber -= 1 / circleAmount;
        }
    }

    // Update is called once per frame
    void Update()
    {
         //If slider is changed, update
        if (circleAmount != pastCircleAmount)
        {
            //Destroy all circles in circle array
            for (int i = 0; i < circles.Length; i++)
            {
                // Destroy takes effect at the end of the frame, so this frame's tag lookup still
                // returns the old circles alongside the new ones.
                Destroy(circles[i]);
            }
            //Respawn circles based off value of slider
            for (int i = 0; i < circleAmount; i++)
            {
                SpawnCircle();
            }
            //Redeclare the amount of circles in the circle array
            circles = GameObject.FindGameObjectsWithTag("PredictionPoint");
        }
        //Set circle array
        circles = GameObject.FindGameObjectsWithTag("PredictionPoint");
        //Set the gradient again
        SetGradient();
        //Circle position variable, where they get changed to around the player and projectile path
        Vector2 currentPos;
        //Velocity vector 2
        Vector2 vel = new Vector2(0,0);
        //See if collided with a planet value
        bool collidedWithPlanet = false;
        //Loop through all the particles in the array
        for (int i = 0; i < circles.Length; i++)
        {
            //Hide the particle until it is known to be displayed
            circles[i].GetComponent<LineRenderer>().widthMultiplier = 0;
            //if the particle is the first one, the vel value gets set to the players rigid body velocity and current position gets set to the players position
            if (i == 0)
            {
                // Circle 0 starts from the player's position and velocity. vel then carries over,
                // so each circle continues the integration of the one before.
                currentPos = rigid.transform.position;
                vel = rigid.velocity;
            }
            //Otherwise, make the currentpos value the previous particle in the array
            else
            {
                // Chains from the previous circle, already moved this frame. Once any circle falls
                // inside a planet the flag stays set, so every later circle stays hidden and
                // unmoved.
                currentPos = circles[i - 1].transform.position;
            }
            //Loop through all planets in array
            for (int j = 0; j < planets.Length; j++)
            {
                //Distance value between the planet and the particle
                Vector2 distanceValue = new Vector2(planets[j].transform.position.x - currentPos.x, planets[j].transform.position.y - currentPos.y);
                //If the projectile will crash into the planet
                if (distanceValue.magnitude < planets[j].transform.localScale.x / 2)
                {
                    //If the particle isnt the first
                    if (i != 0)
                    {
                        //Dont show particles after the ones that crash into the planet
                        collidedWithPlanet = true;
                        //Dont display this one
                        circles[i].GetComponent<LineRenderer>().widthMultiplier = 0;
                    }
                }
                //If the particle won't crash into a planet
                else if (distanceValue.magnitude < 200)
                {
                    //Apply planet attraction to the particle
                    vel += distanceValue.normalized * planets[j].GetComponent<Planet>().mass / (distanceValue.sqrMagnitude * pathResolution);
                }
            }
            //Display the particle
            if (!collidedWithPlanet)
            {
                //Set width multiplier to show lines
                circles[i].GetComponent<LineRenderer>().widthMultiplier = .1f;
                //Move the particle position
                circles[i].transform.position = currentPos + vel / pathResolution;
                //Z position so the line stays on top of other things
                circles[i].transform.position = new Vector3(circles[i].transform.position.x, circles[i].transform.position.y, -130);

                //If it isnt the first particle, draw a line from the particle to its previous particle
                if (i != 0)
                {
                    // Circle 0 never gets a line. Each later circle draws back to its predecessor.
                    // With pathResolution 50, a speed of 10 moves 0.2 units per circle.
                    Vector3[] line = new Vector3[2];
                    line[0] = circles[i].transform.position;
                    line[1] = circles[i - 1].transform.position;
                    circles[i].GetComponent<LineRenderer>().SetPositions(line);
                }
            }
        }
        //Remember the circle amount so the circles are only respawned when it changes
        pastCircleAmount = circleAmount;
    }
}
