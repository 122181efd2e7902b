using UnityEngine;

public class StarParticle : MonoBehaviour
{
    private Camera mainCam;
    private float starRange = 1500;
    private float zRange = 100;

    // Use this for initialization
    void Start()
    {
        //Set cam up
        mainCam = Camera.main;
        //Its position within a range of zRange and 0
        transform.position = new Vector3(transform.position.x, transform.position.y, Random.Range(zRange, 0));
    }

    // Update is called once per frame
    void Update()
    {
        //If the star particles exceeds the range of the camera, move it to another distance from the camera
        if (((Vector2)transform.position - (Vector2)mainCam.transform.position).magnitude > starRange)
        {
            transform.localScale = new Vector3(0, 0, 0);
            transform.position = new Vector3(mainCam.transform.position.x + Random.Range(-starRange, starRange), mainCam.transform.position.y + Random.Range(-starRange, starRange), Random.Range(zRange, 0));
            while (((Vector2)transform.position - (Vector2)mainCam.transform.position).magnitude < 300)
            {
                transform.position = new Vector3(mainCam.transform.position.x + Random.Range(-starRange, starRange), mainCam.transform.position.y + Random.Range(-starRange, starRange), Random.Range(zRange, -200) - mainCam.transform.position.z);
            }
            transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }
    }
}
