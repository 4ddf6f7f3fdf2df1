using UnityEngine;

public class CameraController : MonoBehaviour {
	public GameObject g_Target;
	public Vector3 v_PosOffset;
	public Vector3 v_RotOffset;


	/// <summary>
	/// The first controller becomes the static instance. Later ones still run Update but are never
	/// referenced.
	/// </summary>
	void Awake()
	{
		//create a static instance of the camera controller
		if (!instance)
			instance = this;
		else
			return;
	}

	// Update is called once per frame
	void Update () {
		// The offset is in world space, so the camera does not turn with the target.
		transform.position = g_Target.transform.position + v_PosOffset;
		// Only the pitch is forced. Yaw and roll keep their current values.
		transform.eulerAngles = new Vector3(v_RotOffset.x, transform.eulerAngles.y, transform.eulerAngles.z);		//Only lock the rotation on the x axis
	}

	public static CameraController instance;
}
