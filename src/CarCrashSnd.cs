/*
 * Plays a car's crash, skid and nitro sounds through three AudioSources it adds to its own
 * GameObject, reading the MCar on its parent. Crash sounds play on demand and pick a clip and
 * volume from the value passed in. Skids stay audible only while playTireSnd keeps being called,
 * because Update fades them in and stops them once their short timer runs out. Nitro sound follows
 * the car's nitroUsing value each frame.
 */
using UnityEngine;

public class CarCrashSnd : MonoBehaviour
{
	public AudioClip crashSndLO; 
	public AudioClip crashSndHI;
	public AudioClip Skid;

	public AudioClip nitroSnd;
	public AudioClip nitroStop;

	protected AudioSource AS_crash;
	protected AudioSource AS_skid;
	protected AudioSource AS_nitro;

	protected float skidTimeLeft;
	protected float skidVol;

	protected MCar _car;
	void Start()
	{
		_car = transform.parent.GetComponent<MCar>();
		AS_crash=gameObject.AddComponent<AudioSource>();
		AS_skid=gameObject.AddComponent<AudioSource>();
		AS_nitro=gameObject.AddComponent<AudioSource>();
		AS_crash.maxDistance=50;
		AS_skid.maxDistance=50;
		AS_nitro.maxDistance=50;
		AS_crash.rolloffMode=AudioRolloffMode.Custom;
		AS_skid.rolloffMode=AudioRolloffMode.Custom;
		AS_nitro.rolloffMode=AudioRolloffMode.Custom;
		AS_skid.clip=Skid;
		AS_nitro.clip=nitroSnd;
		AS_nitro.volume=0.3f;
	}	
	void Update()
	{
		// Skid volume ramps up by deltaTime to a cap of 0.6, and the skid stops once skidTimeLeft
		// runs out without a fresh playTireSnd call.
		if(AS_skid.isPlaying && _car.isGrounded())
		{
			if(skidVol<0.6f)
			{
				skidVol+=Time.deltaTime;
				if(skidVol>0.6f)skidVol=0.6f;
			}
			// The fade starts from skidVol = 0, although playTireSnd first sets the volume to 0.2.
			AS_skid.volume=skidVol;
			skidTimeLeft-=Time.deltaTime;
			if(skidTimeLeft<=0)
			{
				AS_skid.Stop();
			}
		}
		if(_car)
		{
			if(_car.nitroUsing>0)
			{
				// The nitro loop starts while nitroUsing is positive. When it drops, the loop
				// stops and the nitroStop clip plays once.
				if(!AS_nitro.isPlaying)AS_nitro.Play();
			}
			else 
			{
				if(AS_nitro.isPlaying && AS_nitro.clip!=nitroStop)
				{
					AS_nitro.Stop();
					AS_nitro.PlayOneShot(nitroStop);
				}
			}
		}
	}
	public void playCrashSnd(float vol)
	{
		// A crash sound is not restarted while one is already playing.
		if(!AS_crash.isPlaying)
		{
			// For example, vol 30 uses the low clip at 0.5 + 30/60 = 1.0, and vol 60 uses the high
			// clip at 0.4 + 30/60 = 0.9.
			if(vol<=30)
			{
				AS_crash.clip=crashSndLO;
				AS_crash.volume = 0.5f+(vol/60);
				AS_crash.Play();
			}
			else
			{
				AS_crash.clip=crashSndHI;
				AS_crash.volume = 0.4f+((vol-30)/60);
				AS_crash.Play();
			}
		}
	}
	public void playTireSnd()
	{
		// Each call keeps the skid alive for another 0.1 seconds. Only the first call after
		// silence restarts the clip and resets the fade.
		skidTimeLeft=0.1f;
		if(!AS_skid.isPlaying)
		{
			AS_skid.clip=Skid;
			AS_skid.volume=0.2f;
			skidVol=0;
			AS_skid.Play();
		}
	}
	
	public void playNitroEmpty()
	{
		AS_nitro.PlayOneShot(nitroStop);
	}
}
