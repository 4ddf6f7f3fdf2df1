using UnityEngine;

public class DestroyAfterTime : MonoBehaviour 
{
	void Start()
	{
		DestroyTime();
	}

	/// <summary>
	/// Schedules destruction 10 seconds after this method is called.
	/// </summary>
	void DestroyTime()
	{
		Destroy(gameObject,10);
	}
		
	// Update is called once per frame
	void Update () 
	{
	
	}
}
