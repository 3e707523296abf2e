/*
 * Moves obstacle cubes sideways inside their parent rows and keeps a static list of every cube so
 * that rows can be counted and repositioned together. Each frame a cube reads its parent row's
 * Score settings to decide whether to slide, and it bounces between -pWidth and pWidth. Any
 * trigger contact ends the run through Player1.RestartOrAd and then pushes the row ahead through
 * Score.reOrder. When the Greens pickup overlaps a cube's near face, the pickup is pushed forward.
 * CubeRetPos lines the rows up again on restart.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cubes1 : MonoBehaviour
{
    /// <summary>
    /// Each cube adds itself in Start. The list's count sets how far Score.reOrder jumps a row
    /// forward, at 5 units per cube.
    /// </summary>
    static List<Cubes1> cubes = new List<Cubes1>();
    Player1 player;
    float pWidth;
    bool isMoving;
    bool rand;
    bool leftToRight;
    float speed;

    public static int getCubeCount()
    {
        return cubes.Count;
    }

    public static void reOrder()
    {
        foreach(Cubes1 cu in cubes)
        {
            cu.transform.position = new Vector3(Random.Range(-cu.pWidth,cu.pWidth),cu.transform.position.y,cu.transform.position.z);
        }
    }
    // Update is called once per frame
    void Update()
    {
        rand = GetComponentInParent<Score>().random;
        // A row with random set always moves. Otherwise it moves only when the row's isMoving is
        // set.
        if (!rand)
        {
            isMoving = GetComponentInParent<Score>().isMoving;
            if (isMoving)
            {
                move();
            }
        }
        speed = GetComponentInParent<Score>().speed;
        if (rand)
        {
            move();
        }
        // Tests whether the pickup's z lies within 0.5 of this cube's near face. newloc then moves
        // it to 2.5 past the cube's centre. For example, with the cube at z 20 and depth 1 the
        // face is at 19.5, so a pickup at 19.2 qualifies and is translated by 2.5 - (19.2 - 20) =
        // 3.3, which puts it at 22.5.
        if(Greens.loc.z + 0.5 > transform.position.z - transform.lossyScale.z/2 && Greens.loc.z - 0.5 < transform.position.z - transform.lossyScale.z / 2)
        {
            Greens.newloc(Greens.loc.z - transform.position.z);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        cubes.Add(this);
        if (Random.Range(0, 2) == 0)
        {
            leftToRight = false;
        }
        else
        {
            leftToRight = true;
        }
        player = GetComponentInParent<Score>().getPlayer();
        rand = GetComponentInParent<Score>().random;
        // Half the x range the cube may occupy. With the parent at x 0 and scale 10 and a cube 2
        // wide, this is 0 + 5 - 1 = 4, so the cube's centre stays within -4..4.
        pWidth = Mathf.Abs(transform.parent.position.x) + transform.parent.localScale.x / 2 - transform.lossyScale.x/2;
        transform.position = new Vector3(Random.Range(-pWidth,pWidth),transform.position.y,transform.position.z);
    }

    void OnTriggerEnter(Collider other)
    {
        player.RestartOrAd();
        GetComponentInParent<Score>().reOrder(player.GetComponent<Rigidbody>().velocity.x);
    }

    public static void CubeRetPos()
    {
        // Parents are placed at z 5, 10, 15 and so on, in list order, and each is centred on x 0.
        // reOrder then gives every cube a fresh random x.
        int i = 5;
        foreach (Cubes1 c in cubes)
        {
            c.transform.parent.position = new Vector3(0,c.transform.parent.position.y,i);
            i += 5;
        }
        reOrder();
    }

    void move()
    {
        // The shared pause flag stops all sliding while a run is over or paused.
        if (!Player1.pauseG)
        {
            // Direction flips only after the edge is reached or passed, so a cube can overshoot
            // pWidth by up to one frame's step.
            if (leftToRight && transform.position.x >= pWidth)
            {
                leftToRight = !leftToRight;
            }
            else if (!leftToRight && transform.position.x <= -pWidth)
            {
                leftToRight = !leftToRight;
            }
            if (leftToRight)
            {
                transform.Translate(speed * Time.deltaTime, 0, 0);
            }
            else
            {
                transform.Translate(-speed * Time.deltaTime, 0, 0);
            }
        }
    }

    public void SelfReOrder()
    {
        transform.position = new Vector3(Random.Range(pWidth, -pWidth), transform.position.y, transform.position.z);
    }
}
