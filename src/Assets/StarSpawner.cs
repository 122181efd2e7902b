using UnityEngine;

public class StarSpawner : MonoBehaviour
{

    private Camera cam;
    private GameObject[] stars;
    float starRange = 1000;
    float zRange = 100;
    // Use this for initialization
    void Start()
    {
        //Spawn 5,000 star particles using the SpawnStar function
        cam = Camera.main;
        for (int i = 0; i < 5000; i++)
        {
            SpawnStar();
        }
        //Look for game objects with the tag "Star"
        stars = GameObject.FindGameObjectsWithTag("Star");
    }

    // Update is called once per frame
    void Update()
    {
        //Move any star that is out of range of the camera to a new spot around the camera, not too close to it
        for (int i = 0; i < stars.Length; i++)
        {
            if (((Vector2)stars[i].transform.position - (Vector2)cam.transform.position).magnitude > starRange)
            {
                stars[i].transform.localScale = new Vector3(0, 0, 0);
                stars[i].transform.position = new Vector3(cam.transform.position.x + Random.Range(-starRange, starRange), cam.transform.position.y + Random.Range(-starRange, starRange), Random.Range(zRange, 0));
                while (((Vector2)stars[i].transform.position - (Vector2)cam.transform.position).magnitude < 250)
                {
                    stars[i].transform.position = new Vector3(cam.transform.position.x + Random.Range(-starRange, starRange), cam.transform.position.y + Random.Range(-starRange, starRange), Random.Range(zRange, -200) - cam.transform.position.z);
                }
                stars[i].transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            }
        }
    }

    //Spawn a random star within range
    void SpawnStar()
    {
        Object starParticle = Resources.Load("StarParticleObject");
        Instantiate(starParticle, cam.transform.position + new Vector3(Random.Range(-starRange, starRange), Random.Range(-starRange, starRange), Random.Range(zRange, -200) - cam.transform.position.z), Quaternion.identity);
    }
}
