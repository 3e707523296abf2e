/*
 * Belongs to each row holding a cube. Entering its trigger speeds the player up and scores a
 * point, and leaving it jumps the row ahead. The player reference is cached on first use through
 * getPlayer.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
    public GameObject player;
    Player1 p;
    bool got;
    public bool isMoving;
    public bool random = true;
    public float speed = 5f;
    // Start is called before the first frame update
    void Start()
    {

    }

    public Player1 getPlayer()
    {
        if (!got)
        {
            p = player.GetComponent<Player1>();
            got = !got;
        }
        return p;
    }

    void OnTriggerEnter(Collider other)
    {
        p.addSpeed();
    }

    private void OnTriggerExit(Collider other)
    {
        reOrder(other.attachedRigidbody.velocity.x);
    }

    public void reOrder(float v)
    {
        // The jump is the cube count × 5, plus the x velocity passed in, minus FStartSpeed. With 4
        // cubes, v 0 and FStartSpeed 1, the row moves 19 units.
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + Cubes1.getCubeCount() * 5 +  v - p.FStartSpeed);
        GetComponentInChildren<Cubes1>().SelfReOrder();
        // Once this turns false it stays false for the row, so its motion then depends on
        // isMoving.
        if (random)
        {
            if (Random.Range(0, 2) == 0)
            {
                random = false;
            }
            else
            {
                random = true;
            }
        }
    }
}
