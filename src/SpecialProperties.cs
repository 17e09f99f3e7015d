/*
 * Tags an object with an impact surface type and a doesNotHide flag.
 */
using UnityEngine;

public class SpecialProperties : MonoBehaviour {

	public ParticleFactory.ParticleType particleType;
	public bool doesNotHide;
	
}
