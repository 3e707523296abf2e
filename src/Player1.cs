/*
 * Drives the runner. It keeps a constant forward velocity scaled by Speed and steers sideways from
 * the keyboard axis or from the half of the screen touched. FreezeAll constraints mark the waiting
 * state, and a fresh touch releases them to begin play. RestartOrAd ends a run, stores the best
 * score and shows either the ad-offer canvas or the plain retry canvas. restart resets the player,
 * cubes and pickup, while watchVid continues the same run after a rewarded video, at most once per
 * run through wVid. The static pauseG halts the cubes as well.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player1 : MonoBehaviour
{
    Rigidbody rb;
    float Speed;
    bool canMove;
    public float VSpeed = 8.5f;
    public float FStartSpeed = 1f;
    public float addSpd = 0.01f;
    public GameObject Ground;
    public Text Score;
    public static int score, cubes;
    int best, adCounter = 1;
    public Text Welcome, TryAgain;
    Vector3 startPos;
    bool start = true, touch;
    public static bool pauseG;
    public Canvas pns, retOrAd, ret, intro;
    bool wVid;

    public int getScore()
    {
        return score;
    }

    // Start is called before the first frame update
    void Start()
    {
        intro.enabled = false;
        best = PlayerPrefs.GetInt("BestScore", 0);
        Speed = FStartSpeed;
        rb = GetComponent<Rigidbody>();
        startPos = transform.position;
        TryAgain.text = "";
        pns.enabled = false;
        if (PlayerPrefs.GetInt("isFirst", 1) == 1)
        {
            PlayerPrefs.SetInt("isFirst", 0);
            PlayerPrefs.Save();
            intro.enabled = true;

        }
        else
        {
            Welcome.text = "WELCOME!!!\nTap To Start!";
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!adManager.isShowing())
        {
            if (!pauseG)
            {
                // touch forces the finger to be lifted before a new touch counts, so the tap that
                // pressed a button does not start play at once. restart and watchVid set it.
                if (touch && Input.touchCount == 0)
                {
                    touch = !touch;
                }
                Score.text = score.ToString();
                // start is false from the end of a run until restart or watchVid, so only those
                // can lead to a new start.
                if (!touch && Input.touchCount > 0 && start
                    && rb.constraints == RigidbodyConstraints.FreezeAll)
                {
                    pns.enabled = true;
                    rb.constraints = RigidbodyConstraints.FreezeRotation;
                    canMove = true;
                    Welcome.text = "";
                    intro.enabled = false;
                    TryAgain.text = "";
                }
                // Forward speed is 5 units a second for each unit of Speed, whatever the frame rate.
                rb.velocity = new Vector3(rb.velocity.x,
                rb.velocity.y, Speed * 5);
                // Keeps the ground 42.3 units ahead of the player along z.
                Ground.transform.position = new Vector3(Ground.transform.position.x, Ground.transform.position.y,
                    transform.position.z + 42.3f);
                if (canMove)
                {
                    transform.Translate(Input.GetAxis("Horizontal") * VSpeed * Time.deltaTime, 0, 0);
                    if (Input.touchCount > 0)
                    {
                        // Touch on the right half steers right and touch on the left half steers
                        // left. This is added to any keyboard input.
                        if (Input.GetTouch(0).position.x > Screen.width / 2)
                        {
                            transform.Translate(1 * VSpeed * Time.deltaTime, 0, 0);
                        }
                        else
                        {
                            transform.Translate(-1 * VSpeed * Time.deltaTime, 0, 0);
                        }
                    }
                }
                // Dropping below the ground's height ends the run.
                if (transform.position.y < Ground.transform.position.y)
                {

                    RestartOrAd();
                }
            }
            else
            {
                // While paused, the velocity is zeroed every frame, gravity's share included.
                rb.velocity = new Vector3(0, 0, 0);
            }
        }

    }

    /// <summary>
    /// Called by a row's trigger each time one is entered. With the defaults, Speed goes from 1 to
    /// 1.5 after 50 rows, making forward speed 7.5 units a second.
    /// </summary>
    public void addSpeed()
    {
        Speed += addSpd;
        score += 1;
    }

    public void restart()
    {
        wVid = false;
        touch = true;
        Greens.restart = true;
        Cubes1.CubeRetPos();
        Speed = FStartSpeed;
        canMove = false;
        rb.constraints = RigidbodyConstraints.FreezeAll;
        transform.position = startPos;
        transform.rotation = Quaternion.identity;
        rb.velocity = new Vector3(0, 0, 0);
        TryAgain.text = "";
        Welcome.text = "Tap To Start!";
        score = 0;
        con();
        pns.enabled = false;
        // Every restart counts toward the ad counter. Starting at 1, the fifth restart finds 5 and
        // tries the "video" ad. If no ad shows, the counter stays at 5 and the next restart tries
        // again.
        if(adCounter % 5 == 0)
        {
            adCounter += adManager.videoAd();
        }
        else
        {
            adCounter++;
        }
        start = true;
    }

    public void RestartOrAd()
    {
        pauseG = true;
        pns.enabled = false;
        if (score > best)
        {
            PlayerPrefs.SetInt("BestScore", score);
            best = score;
        }
        TryAgain.text = "Score: " + score + "\n Best Score: " + best + "\n";
        Welcome.text = "";
        start = false;
        canMove = false;
        rb.constraints = RigidbodyConstraints.FreezeAll;

        // The continue-by-video offer appears only when none was used this run and the rewarded
        // placement is ready.
        if(!wVid && adManager.isReady("rewardedVideo"))
        {
            retOrAd.GetComponent<Button>().view();
        }
        else
        {
            ret.GetComponent<Button>().view();
        }
    }

    public void pause()
    {
        pauseG = true;
    }

    public void watchVid()
    {
        adManager.rewardedVid();
        // The score and position are kept. Constraints stay FreezeAll from RestartOrAd, so the
        // next fresh tap resumes play through the check in Update.
        start = true;
        con();
        TryAgain.text = "";
        Welcome.text = "Tap To Continue!";
        canMove = false;
        touch = true;
        wVid = true;
    }

    public void con()
    {
        pauseG = false;
    }
}
