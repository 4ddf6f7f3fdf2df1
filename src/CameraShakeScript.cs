using UnityEngine;

public class CameraShakeScript : MonoBehaviour 
{
	public float fl_ShakeTime = 0.5f;
	public float fl_ShakeAmount = 0.2f;
	float fl_TimeLeft;

	public void Shake()
	{
		fl_TimeLeft = fl_ShakeTime;
	}

	// Runs after CameraController has placed the camera
	void LateUpdate () 
	{
		if (fl_TimeLeft > 0) 
		{
			fl_TimeLeft -= Time.deltaTime;
			transform.position = transform.position + new Vector3(Random.Range(-fl_ShakeAmount, fl_ShakeAmount), Random.Range(-fl_ShakeAmount, fl_ShakeAmount), 0);
		}
	}
}
