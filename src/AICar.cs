/*
 * Drives a car along a spline by chasing a target point placed stepDistance further along the path
 * each time the car comes within 3 units of it on the ground plane. When a path runs out, the next
 * spline comes from the TrafficPointInfo on the last visible control point. In ghost mode the
 * model and collider are hidden and the rigidbody is kinematic, and GhostMove advances nowDistance
 * by real time instead of moving the transform; SetGhost(false) puts the car back on the spline at
 * that distance. Hitting a "Vehicle" root or entering a non-trigger collider stops driving and
 * hands the body to physics, and ReBack resumes it later.
 */
using UnityEngine;

public class AICar : MonoBehaviour
{
    public CurvySpline path;

    /// <summary>
    /// 行驶速度
    /// </summary>
    public float speed = 3;

    /// <summary>
    /// Spline parameter of the current target, from 0 to 1; GetNextTarget reads a value of at least
    /// 1 as "end of path" and switches splines.
    /// </summary>
    public float nowTF;

    public Vector3 targetPosition;

    public float steerSpeed = 100;
    public float totleDistance;
    public float nowDistance;

    /// <summary>
    /// 行驶方向
    /// </summary>
    public int dir = 1;

    /// <summary>
    /// 是否行驶
    /// </summary>
    public bool isRun = true;

    /// <summary>
    /// How far along the path, in distance units, each new target is placed ahead of the previous
    /// one.
    /// </summary>
    public float stepDistance = 3;

    /// <summary>
    /// 临时变量用于向量计算
    /// </summary>
    Vector3 vec3 = Vector3.zero;

    public bool isGhost;
    public GameObject carModel;

    /// <summary>
    /// Real-time stamp of the last GhostMove, or of entering ghost mode, so ghost travel is
    /// measured in elapsed real seconds.
    /// </summary>
    double lastTime;

    /// <summary>
    /// Number of non-trigger colliders currently overlapped; ReBack keeps waiting while it is above
    /// zero.
    /// </summary>
    int triggerNumber;

    public bool debug;

    public LayerMask groundLayer;
    public LayerMask Vehicle;

    public Transform[] wheels;


    public Rigidbody aiRigidbody;

    public Collider aiCollider;

    private void Start()
    {
        CheckComponent();
        totleDistance = path.Length;
        nowDistance = path.TFToDistance(nowTF);
        // Moves .01 along the path with looping, which places the car just past nowTF and updates
        // nowTF; the target is then the car's own position, so GetNextTarget sets the first real
        // step.
        transform.position = path.MoveByLengthFast(ref nowTF, ref dir, .01f, CurvyClamping.Loop);
        this.transform.rotation = path.GetOrientationFast(nowTF);
        targetPosition = transform.position;

        GetNextTarget();
    }

    void CheckComponent()
    {
        if (aiRigidbody == null)
        {
            aiRigidbody = gameObject.GetComponent<Rigidbody>();
        }

        if (aiCollider == null)
        {
            aiCollider = gameObject.GetComponent<Collider>();
        }
    }

    void Update()
    {
        if (path == null || !path.IsInitialized)
        {
            return;
        }

        if (isRun)
        {
            AICtrl();
        }
    }

    void AICtrl()
    {
        if (!isGhost)
        {
            // In local space x is the sideways offset of the target and z is how far ahead of the
            // car it lies.
            vec3 = transform.InverseTransformPoint(targetPosition);

            if (vec3.z >= 0)
            {
                transform.Translate(0, 0, speed * Time.deltaTime);
                // Atan(x / z) is the heading error in radians, scaled by steerSpeed; for example x
                // = 1, z = 1 gives 0.785 × 100 × deltaTime degrees this frame.
                transform.Rotate(0, Mathf.Atan(vec3.x / vec3.z) * steerSpeed * Time.deltaTime, 0);
            }
            else
            {
                // With the target behind the car it keeps moving forward and turns at the full
                // steer rate in the positive yaw direction until the target is ahead again.
                transform.Translate(0, 0, speed * Time.deltaTime);
                transform.Rotate(0, steerSpeed * Time.deltaTime, 0);
            }

            for (int i = 0; i < wheels.Length; i++)
            {
                wheels[i].Rotate(speed * 100 * Time.deltaTime, 0, 0);
            }
            Vector3 player = transform.position;
            Vector3 target = targetPosition;
            // Heights are dropped so a slope between car and target can't keep the distance above
            // the 3-unit threshold.
            player.y = 0;
            target.y = 0;
            if (Vector3.Distance(player, target) <= 3)
            {
                GetNextTarget();
            }
        }
    }

    public void GhostMove()
    {
        // Uses realtimeSinceStartup, so Time.timeScale has no effect; for example speed 3 and 0.5
        // s since lastTime adds 1.5.
        nowDistance +=speed*(Time.realtimeSinceStartup - (float)lastTime);
        if (nowDistance > totleDistance)
        {
            // Past the end of the path, travel restarts at the start of the next spline and the
            // excess distance is dropped.
            GetNextPath();
        }
        lastTime = Time.realtimeSinceStartup;
    }

    public Vector3 NowPosition()
    {
       // Overwrites nowTF from nowDistance and returns the point there with no movement;
       // OnDrawGizmos calls it too, so drawing gizmos also changes nowTF.
       nowTF= path.DistanceToTF(nowDistance);

        return path.MoveFast(ref nowTF, ref dir, 0f, CurvyClamping.Clamp);
    }

    public void SetGhost(bool isOpen)
    {
        if (!isOpen)
        {
            carModel.SetActive(true);
            aiCollider.enabled = true;
            nowTF = path.DistanceToTF(nowDistance);
            transform.position = path.MoveByLengthFast(ref nowTF, ref dir, .01f, CurvyClamping.Loop);
            this.transform.rotation = path.GetOrientationFast(nowTF);
            targetPosition = transform.position;
            // Keeps only the yaw of the spline orientation so the car comes back upright, and the
            // rigidbody is zeroed before driving resumes.
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
            CheckComponent();
            aiRigidbody.isKinematic = false;
            aiRigidbody.velocity = Vector3.zero;

            GetNextTarget();
            isRun = true;
            triggerNumber = 0;
        }
        else
        {
            CheckComponent();
            aiRigidbody.isKinematic = true;
            carModel.SetActive(false);
            aiCollider.enabled = false;
            // Stamped here so the first GhostMove measures time from the moment ghost mode began.
            lastTime = Time.realtimeSinceStartup;
        }

        isGhost = isOpen;
    }

    void OnDrawGizmos()
    {
        if (!debug)
        {
            return;
        }


        if (!isGhost)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawSphere(NowPosition(), 5);
        }
        else
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawSphere(NowPosition(), 5);
        }
    }

    void GetNextPath()
    {
        // Switches to the next spline and puts the target .01 past its start, so the car heads
        // into the new path right away.
        path = path.LastVisibleControlPoint.GetComponent<TrafficPointInfo>().GetNextPath();
        totleDistance = path.Length;
        nowTF = 0;
        nowDistance = path.TFToDistance(nowTF);
        targetPosition = path.MoveBy(ref nowTF, ref dir, .01f, CurvyClamping.Loop);
    }

    void GetNextTarget()
    {
        if (nowTF >= 1f)
        {
            GetNextPath();
        }
        else
        {
            // Steps the target ahead; for example on a 100-long path, nowDistance 98 plus step 3
            // gives 101, which maps to a TF of at least 1 and takes the branch below.
            nowDistance += stepDistance;
            nowTF = path.DistanceToTF(nowDistance);

            if (nowTF >=1f)
            {
                // The target is taken at TF 0.99 so it stays on this path, then nowTF is forced to
                // 1 so the next call changes path.
                nowTF = 0.99f;
                targetPosition = path.MoveByLengthFast(ref nowTF, ref dir, 0f, CurvyClamping.Clamp);
                nowTF = 1f;
            }
            else
            {
                targetPosition = path.MoveByLengthFast(ref nowTF, ref dir, 0f, CurvyClamping.Clamp);
            }
        }


    }

    void FixedUpdate()
    {
    }

    void OnCollisionEnter(Collision collision)
    {
        // Compares the layer name of the hit object's root with "Vehicle"; the car is pushed
        // forward at its own speed and driving stops until ReBack runs after 4 s.
        if (LayerMask.LayerToName(collision.gameObject.transform.root.gameObject.layer) == "Vehicle")
        {
            CheckComponent();
            aiRigidbody.isKinematic=false;
            aiRigidbody.velocity = transform.forward * speed;
            isRun = false;
            Invoke("ReBack", 4);
        }
    }

    void ReBack()
    {
        // Reschedules itself every 4 s while colliders still overlap; otherwise driving resumes
        // only if a 1-unit downward ray from 0.1 above the pivot hits groundLayer, and if it
        // misses no retry is scheduled.
        if (triggerNumber > 0)
        {
            Invoke("ReBack", 4);
        }
        else
        {
            if (Physics.Raycast(transform.position + transform.up * 0.1f, -transform.up, 1f, groundLayer))
            {
                isRun = true;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Only solid colliders count; the car gets a gentle 2 units/s forward push and stops
        // driving.
        if (!other.isTrigger)
        {
            CheckComponent();
            aiRigidbody.isKinematic=false;
            aiRigidbody.velocity = transform.forward * 2;
            isRun = false;
            triggerNumber++;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (!other.isTrigger)
        {
            triggerNumber--;
            // Clamped at zero in case an exit arrives without a matching enter; the 4 s ReBack
            // timer starts once nothing overlaps.
            if (triggerNumber <= 0)
            {
                triggerNumber = 0;
                Invoke("ReBack", 4);
            }
        }
    }
}
