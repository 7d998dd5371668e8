/// <summary>
/// Each frame copies the car's entry from CoreSetting._carUnlock into isLocked, shows the locker
/// turned toward the 3D camera while that flag is false, hides it while true, and spins the parent
/// in both cases.
/// </summary>
public class CwwCarObject : UnityEngine.MonoBehaviour
{
	[UnityEngine.HideInInspector]
	public UnityEngine.GameObject go;
	[UnityEngine.HideInInspector]
	public UnityEngine.GameObject[] mesh;
	
	[UnityEngine.HideInInspector]
	public bool isLocked;
	
	public int carId;
	public UnityEngine.Transform parent;
	
	public UnityEngine.Transform locker;
	
	public int carNameplateId;
	public int carClass;
	
	private UnityEngine.Transform cam;
	public CwwCarObject()
	{
	}

	private void Awake()
	{
		go = gameObject;
	}

	private void Start()
	{
		// Needs an object named Camera3D in the scene; GameObject.Find returns null otherwise and
		// reading transform throws.
		cam = UnityEngine.GameObject.Find("Camera3D").transform;
	}

	private void Update()
	{
		isLocked = CoreSetting._carUnlock[carId];
		if (!isLocked)
		{
			if (!locker.gameObject.activeSelf)
			{
				locker.gameObject.SetActive(true);
			}
			locker.LookAt(cam);
			// 90 degrees per second about Y, made frame-rate independent by deltaTime.
			parent.Rotate(new UnityEngine.Vector3(0f, 90f, 0f) * UnityEngine.Time.deltaTime);
		}
		else
		{
			if (locker.gameObject.activeSelf)
			{
				locker.gameObject.SetActive(false);
			}
			parent.Rotate(new UnityEngine.Vector3(0f, 90f, 0f) * UnityEngine.Time.deltaTime);
		}
	}
}
