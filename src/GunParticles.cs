/*
 * Switches all child particle emitters and a child light on or off together, keeping the current
 * state in cState.
 */
using UnityEngine;

public class GunParticles : MonoBehaviour
{

	bool cState;
	ParticleEmitter[] emitters;
	Light flash;
	// Use this for initialization
	void Start ()
	{
		// cState starts true so that the ChangeState(false) call below passes the equality check
		// and actually turns everything off.
		cState = true;
		emitters = GetComponentsInChildren<ParticleEmitter>();
		
		flash = GetComponentInChildren<Light>();
		
		ChangeState(false);
	}
	
	public void ChangeState()
	{
		ChangeState(!cState);
	}
	
	public void ChangeState(bool p_newState)
	{
		if (cState == p_newState)
			return;
		
		cState = p_newState;
		
		// Without emitters, the light is left untouched as well.
		if (emitters == null)
			return;
	
		foreach (ParticleEmitter emitter in emitters)
		{
			emitter.emit = p_newState;
			
		}
		if (flash == null)
			return;
		
		flash.enabled = p_newState;
	}
}
