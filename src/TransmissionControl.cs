/*
 * Runs a conveyor belt that starts once through StartTransmit, turning on its camera and motion.
 * Update scrolls the belt texture and spawns one goods object at a time at StartPoint, copied from
 * GoodTriger's goods, and pushes it along StartPoint's forward. When that object stops touching
 * the belt, OnCollisionExit frees its physics, aims it at DropTarget and asks for the next one.
 * After goodsCount objects have spawned, a fade is started with "StopTransmit" named. StopTransmit
 * hides the camera, shows GoodTriger, destroys the spawned goods and gives control back to the
 * player's car.
 */
using System.Collections.Generic;
using UnityEngine;

public class TransmissionControl : MonoBehaviour
{
	public string[] nameList = new string[]
	{
		"Box",
		"Stone",
		"Bag",
		"Pipe"
	};

	private static TransmissionControl instance;

	public Camera transmissionCamera;

	public List<GameObject> goods = new List<GameObject>();

	public Material belt;

	private Vector2 offset = Vector2.zero;

	public float speed;

	private float sendspeed = 5f;

	public bool inMoving;

	public GameObject[] goodsGameObject;

	public int objectIndex;

	public GameObject movingGameObject;

	public Vector3 goodslocalPosition;

	public Vector3 velocitySpeed;

	public string goodsName;

	public int goodsCount = 10;

	public PhysicMaterial newMaterial;

	private bool needGoods = true;

	private bool hasTransmit;

	private Vector3 localAngle;

	/// <summary>
	/// Returns the object that last ran Start, and null before any has.
	/// </summary>
	public static TransmissionControl GetInstance()
	{
		return instance;
	}

	private void Awake()
	{
		transform.parent = transform.root.parent;
	}

	public void StartTransmit()
	{
		// hasTransmit is never cleared, so only the first call has any effect.
		if (!hasTransmit)
		{
			inMoving = true;
			hasTransmit = true;
			transmissionCamera.gameObject.SetActive(true);
		}
	}

	public void StopTransmit()
	{
		inMoving = false;
		transmissionCamera.gameObject.SetActive(false);
		GameObject.Find("GoodTriger").GetComponent<GoodTriger>().Show();
		for (int i = 0; i < goods.Count; i++)
		{
			Destroy(goods[i]);
		}
		CarParkGameRule.instanse.userCar.canControl = true;
	}

	private void Start()
	{
		instance = this;
		inMoving = false;
		transmissionCamera.gameObject.SetActive(false);
		belt.mainTextureOffset = offset;
		goodsGameObject = GameObject.FindGameObjectsWithTag("Goods");
		objectIndex = 0;
		Invoke("Init", 0.1f);
	}

	private void Init()
	{
		// Runs 0.1 s after Start and turns velocitySpeed and a fixed (0, 0, 340) vector from this
		// transform's local space into world space, including its scale.
		velocitySpeed = transform.TransformVector(velocitySpeed);
		localAngle = transform.TransformVector(new Vector3(0f, 0f, 340f));
	}

	private void Update()
	{
		if (!inMoving)
		{
			return;
		}
		// The offset moves by speed once per frame, not per second.
		offset.x += speed;
		belt.mainTextureOffset = offset;
		if (needGoods)
		{
			// needGoods keeps a single object in flight: it is cleared on spawn and set again in
			// OnCollisionExit.
			if (objectIndex < goodsCount)
			{
				needGoods = false;
				// Random.Range with ints returns 0 to 6 here, so GoodTriger's goods needs at least
				// seven entries.
				movingGameObject = Instantiate(GameObject.Find("GoodTriger").GetComponent<GoodTriger>().goods[Random.Range(0, 7)].gameObject);
				if (transform.FindChild("StartPoint"))
				{
					movingGameObject.transform.forward = transform.FindChild("StartPoint").forward;
					movingGameObject.transform.position = transform.FindChild("StartPoint").position;
				}
				movingGameObject.SetActive(true);
				movingGameObject.GetComponent<Collider>().material = newMaterial;
				movingGameObject.transform.parent = transform;
				movingGameObject.transform.parent = null;
				// Giving the object goodsName is how OnCollisionExit recognizes it. It is renamed
				// "Good" on release, so it never matches again.
				movingGameObject.name = goodsName;
				objectIndex++;
				goods.Add(movingGameObject);
				if (objectIndex == goodsCount)
				{
					FadeEffect.DoFade(0.5f, gameObject, "StopTransmit", 0.5f);
				}
			}
			else
			{
				movingGameObject = null;
			}
		}
		if (movingGameObject != null)
		{
			// The object is set to 7 units per second horizontally every frame, which overrides
			// friction for as long as it is the moving object.
			Vector3 velocity = transform.FindChild("StartPoint").forward * 7f;
			velocity.y = 0f;
			movingGameObject.GetComponent<Rigidbody>().velocity = velocity;
		}
	}

	private void OnTransmitObject()
	{
	}

	private void OnCollisionEnter(Collision collision)
	{
	}

	private void OnCollisionExit(Collision collisionInfo)
	{
		if (collisionInfo.gameObject.name != goodsName)
		{
			return;
		}
		if (movingGameObject != null)
		{
			movingGameObject.GetComponent<Rigidbody>().freezeRotation = false;
			movingGameObject.transform.parent = null;
			movingGameObject.GetComponent<Collider>().material = new PhysicMaterial();
			movingGameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			movingGameObject.name = "Good";
			// Aims horizontally at DropTarget while keeping the current vertical speed. The result
			// is scaled to 0.7 of the current speed, so 7 becomes 4.9.
			Vector3 direction = GameObject.Find("DropTarget").transform.position - movingGameObject.transform.position;
			direction.y = movingGameObject.GetComponent<Rigidbody>().velocity.y;
			movingGameObject.GetComponent<Rigidbody>().velocity = direction.normalized * movingGameObject.GetComponent<Rigidbody>().velocity.magnitude * 0.7f;
			sendspeed -= 1f;
		}
		needGoods = true;
	}
}
