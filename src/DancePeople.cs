/*
 * Animates a character that plays dance, work and whistle clips and can walk along a list of
 * waypoints. WalkToTarget places the character and measures the path, StartWalkToTarget begins the
 * walk, Update steers toward each point in turn, and FinishWalkToTarget settles on the last point
 * and posts "FreshCriminalCount". In get-on mode the final leg climbs upward and, unless standing
 * in line, the character is hidden or shrunk on arrival.
 */
using UnityEngine;
using DG.Tweening;

public class DancePeople : MonoBehaviour 
{
    public string[] danceArray;
    public Transform[] walkPoints;
    public int nowPoint;
    public float walkForwardSpeed = 1;
    public float walkUpSpeed = 0.5f;
	public bool walkToTarget;       

    public bool walkToStandInLine;

    public bool inGetOnState;

    public float walkTime;
    public bool disableObjectWhenFinishGetOn = true;

    public GameObject moilObject;   //This is a effect for wrench
	// Use this for initialization

	void Start () 
	{
        // Each character's animation speed varies between 0.95 and 1.05.
        GetComponent<Animator>().speed = Random.Range(0.95f,1.05f);
        if (null != moilObject && moilObject.activeSelf)
            moilObject.SetActive(false);
	}

	void PlayDance()
	{
        // Starting at a random normalised time up to 0.9 keeps several dancers out of step.
        GetComponent<Animator>().Play("dance", -1, Random.Range(0.0f,0.9f));
	}

    [ContextMenu("PlayWork")]
    public void RandomPlayWork()
    {
        // Delays PlayWork by a random 0 to 1 second.
        Invoke("PlayWork", Random.Range(0.0f,1.0f));
    }

    [ContextMenu("PlayWork")]
    public void PlayWork()
    {
        GetComponent<Animator>().Play("work", -1, Random.Range(0.0f, 0.9f));
        if (null != moilObject && false == moilObject.activeSelf)
            moilObject.SetActive(true);
    }

    public void PlayWhistle()
    {
        // The whistle sound follows the animation start by 0.2 seconds.
        DOVirtual.DelayedCall(0.2f, () =>
        {
            DarkTonic.MasterAudio.MasterAudio.PlaySound("whistle");
        });
        GetComponent<Animator>().Play("whistle", -1, Random.Range(0.0f, 1.0f));
    }

    /// <summary>
    /// Returns the horizontal path length from the current position through the remaining points,
    /// divided by walkForwardSpeed. Example: from (0,0,0) to (3,0,4) and then (3,5,10), the legs
    /// are 5 and 6 with height ignored, so a speed of 1 gives 11.
    /// </summary>
    public float CaculateWalkTime()
    {
        float time = 0.0f;
        Vector3 distance = Vector3.zero;
        for (int i = nowPoint; i < walkPoints.Length; i++)
        {
            if (i == nowPoint)
            {
                distance = walkPoints[i].position - this.transform.position;
            }
            else
            {
                distance = walkPoints[i].position - walkPoints[i - 1].position;
            }
            distance.y = 0;
            time += distance.magnitude;
        }
        return time / walkForwardSpeed;
    }

    public void WalkToTarget(Transform[] points,bool startWalk = false,bool getOn = false,bool standInLine = false, bool disableObjectFinishGetOn = true)
    {
        nowPoint = 0;
        walkPoints = points;
        walkToStandInLine = standInLine;
        inGetOnState = getOn;
        disableObjectWhenFinishGetOn = disableObjectFinishGetOn;
        if (true == inGetOnState)
        {
            // In get-on mode the character moves only when it stands at or ahead of the last point
            // along that point's forward axis; it keeps its height and is then dropped onto
            // whatever a downward ray hits.
            if ( walkPoints[walkPoints.Length - 1].InverseTransformPoint(transform.position).z >= 0)
            {
                this.transform.position = new Vector3(walkPoints[0].position.x, transform.position.y, walkPoints[0].position.z);
                RaycastHit ray;
                if (Physics.Raycast(this.transform.position, -this.transform.up,out ray))
                {
                    this.transform.position = ray.point;
                }
            }
        }
        else
        {
            // Other walks always start exactly on the first point, with its rotation.
            this.transform.position = walkPoints[0].position;
            this.transform.rotation = walkPoints[0].rotation;
        }
        // Measured after placement, so the time covers the path from the new position.
        walkTime = CaculateWalkTime();
        if (startWalk)
            StartWalkToTarget();
    }

    public void SkipWalk()
    {
        if (walkToTarget)
            FinishWalkToTarget(0.1f, true);
    }

    public void StartWalkToTarget()
    {
        if (null != moilObject && moilObject.activeSelf)
        {
            moilObject.SetActive(false);
        }
        walkToTarget = true;
        PlayWalk();
        // Reactivates an object that a previous get-on walk may have disabled; when that walk
        // shrank the object instead, the scale is restored.
        gameObject.SetActive(true);
        if (false == disableObjectWhenFinishGetOn)
            transform.localScale = Vector3.one;
    }

    [ContextMenu("PlayWalk")]
    public void PlayWalk()
    {
        GetComponent<Animator>().CrossFade("IdleWalk", 0.1f);
    }

    void FinishWalkToTarget(float crossFadeTime,bool withoutTween)
    {
        walkToTarget = false;

        // Once the character has boarded rather than lined up, it is hidden, or shrunk to 1% when
        // disableObjectWhenFinishGetOn is false.
        if (true == inGetOnState && false == walkToStandInLine)
        {
            if (disableObjectWhenFinishGetOn)
                gameObject.SetActive(false);
            else
                transform.localScale = Vector3.one * 0.01f;
        }

        // Both branches tween to the last point's position and rotation with SetUpdate(true), so
        // they run regardless of Time.timeScale; withoutTween only picks an instant stand pose
        // over a crossfade.
        if (withoutTween)
        {
            transform.DOMove(walkPoints[walkPoints.Length-1].position, crossFadeTime).SetUpdate(true);
            transform.DORotate(walkPoints[walkPoints.Length-1].rotation.eulerAngles, crossFadeTime).SetUpdate(true);
            PlayStand();
        }
        else
        {
            transform.DOMove(walkPoints[walkPoints.Length - 1].position, crossFadeTime).SetUpdate(true);
            transform.DORotate(walkPoints[walkPoints.Length - 1].rotation.eulerAngles, crossFadeTime).SetUpdate(true);
            PlayStand(crossFadeTime);
        }
        NotificationCenter.DefaultCenter.PostNotification(this, "FreshCriminalCount");
    }

    void PlayStand(float crossFadeTime)
    {
        GetComponent<Animator>().CrossFade("IdleStand", crossFadeTime);
    }

    [ContextMenu("PlayStand")]
    public void PlayStand()
    {
        GetComponent<Animator>().Play("IdleStand");
    }

    void SetSpeed()
    {
        GetComponent<Animator>().speed = 1;
    }
	// Update is called once per frame
	void Update () 
	{
        if (true == walkToTarget)
        {
            // Points the character at the target to read the yaw, restores the old rotation, then
            // turns toward that yaw by at most 300 degrees per second, so only the heading changes
            // and turns stay gradual.
            Quaternion rotation = this.transform.rotation;

            this.transform.forward = walkPoints[nowPoint].position - this.transform.position;

            Vector3 targetAngles = new Vector3(0, transform.eulerAngles.y, 0);

            this.transform.rotation = rotation;

            this.transform.rotation = Quaternion.RotateTowards(this.transform.rotation, Quaternion.Euler(targetAngles), 300 * Time.deltaTime);

            this.transform.Translate(0, 0, walkForwardSpeed * Time.deltaTime);
            // Get-on walks rise on the final leg; other walks sink while above the target point's
            // height.
            if (true == inGetOnState)
            {
                if (nowPoint == walkPoints.Length - 1 && false == walkToStandInLine)
                {
                    transform.Translate(0, (walkUpSpeed * Time.deltaTime), 0);
                }

            }
            else
            {
                if (this.transform.position.y > walkPoints[nowPoint].position.y)
                    transform.Translate(0, -(walkUpSpeed * Time.deltaTime), 0);
            }

            // Arrival is checked on the horizontal plane within 0.3 units; passing the last index
            // ends the walk.
            if (Vector2.Distance(new Vector2(this.transform.position.x, this.transform.position.z), new Vector2(walkPoints[nowPoint].position.x,walkPoints[nowPoint].position.z)) < 0.3f)
            {
                nowPoint++;
                if (true == inGetOnState && nowPoint == (walkPoints.Length - 1))
                {
                    // Reaching the last leg of a get-on walk switches to the uphill clip.
                    GetComponent<Animator>().CrossFade("UphillWalk", 0.5f);
                }
                if (nowPoint == walkPoints.Length)
                {
                    FinishWalkToTarget(0.5f,false);
                }
			}
		}

	}
    /// <summary>
    /// Becomes true once a get-on walk that is not standing in line has finished, and also between
    /// a WalkToTarget call with getOn set and StartWalkToTarget.
    /// </summary>
    public bool CurrentIsInSideOfTheBus()
    {
        return (!walkToTarget && inGetOnState && !walkToStandInLine);
    }
}
