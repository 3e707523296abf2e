/*
 * Runs one spinning pickup and publishes it through static fields, so cubes can nudge it and
 * Player1 can ask for a reset. Start places it 50–100 units further ahead at a random x in -5..5.
 * Collecting it adds 10 to the score and throws it 50–1000 units ahead.
 */
using UnityEngine;
using UnityEngine.UI;

public class Greens : MonoBehaviour
{
    public Text cube;
    public static bool restart;
    public Vector3 start;
    public static Vector3 loc;
    public static Greens g;
    // Start is called before the first frame update
    void Start()
    {
        g = this;
        transform.position = new Vector3(Random.Range(-5f, 5f), transform.position.y, transform.position.z + Random.Range(50f, 100f));
        start = transform.position;
    }

    public static void newloc(float zOffset)
    {
        g.transform.Translate(0,0,2.5f - zOffset, Space.World);
    }

    // Update is called once per frame
    void Update()
    {
        // Stored each frame for Cubes1's overlap test.
        loc = transform.position;
        transform.Rotate(0,1,0, Space.World);
        if (restart)
        {
            // Returning to the first position first keeps restart distances from piling up. The
            // new spot is then 50–150 past it.
            transform.position = start;
            transform.position = new Vector3(Random.Range(-5f, 5f), transform.position.y, transform.position.z + Random.Range(50f, 150f));
            restart = false;
        }
        
    }

    void OnTriggerEnter(Collider other)
    {
        transform.position = new Vector3(Random.Range(-5f, 5f), transform.position.y, transform.position.z + Random.Range(50f, 1000f));
        Player1.score += 10;
    }
}
