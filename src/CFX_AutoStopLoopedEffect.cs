using UnityEngine;


//this functions is targeted at stopping looped particle systems that only starts if play on awake is enabled
//also, it deactivates the CFX Demo Translate script when the effect is stopped
[RequireComponent(typeof(ParticleSystem))]

public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
	/// <summary>
	/// Seconds after each enable before the loop is stopped. A value of 0 or less never stops it.
	/// </summary>
	public float effectDuration = 2.5f;
	float d;
	
	void OnEnable()
	{
		d = effectDuration;
	}
	
	void Update()
	{
		// The countdown runs only while positive, so stopping happens once per enable. Stop(true)
		// also stops child systems.
		if(d > 0)
		{
			d -= Time.deltaTime;
			if(d <= 0)
			{
				GetComponent<ParticleSystem>().Stop(true);
				CFX_Demo_Translate translate = GetComponent<CFX_Demo_Translate>();
				if(translate != null)
				{
					translate.enabled = false;
				}
			}
		}
		
		
	}
}
