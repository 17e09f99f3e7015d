/*
 * Tracks a vehicle's fuel. While refuelling, fuel fills at refuelRate up to maxFuel; otherwise it
 * drains only while the tank is active and vertical input is nonzero. Running dry clamps fuel to
 * zero and sends OutOfFuel to the object.
 */
using UnityEngine;

public class FuelTank : MonoBehaviour {
	
	private bool		refuelling;
	public float 		fuel;
	public float 		refuelRate;
	public float 		fuelDrain;
	public float 		maxFuel;
	private bool 		activated;
	private FuelDepot	currentFuelDepot;
	
	public void Activate()
	{
		activated = true;
		GUIManager.Instance.ChangeFuelTank(this);
	}
	
	public void Deactivate()
	{
		activated = false;
		GUIManager.Instance.ChangeFuelTank(null);
	}
	
	public void RefuelStart(FuelDepot fuelDepot)
	{
		currentFuelDepot = fuelDepot;
		refuelling = true;
	}
	
	public void RefuelStop()
	{
		refuelling = false;
		currentFuelDepot = null;
	}
	
	void Update()
	{
		if(refuelling)
		{
			fuel += Time.deltaTime*refuelRate;
			if(fuel>maxFuel)
			{
				fuel = maxFuel;
				// With a null depot, as the lifter passes on landing, refuelling carries on and
				// fuel holds at maxFuel with no chime.
				if(currentFuelDepot)
				{
					refuelling = false;
					SoundManager.Instance.PlayOneShot(SoundManager.Instance.chime);
					currentFuelDepot.DoneFuelling();
				}
			}
		}
		else
		{
			if(fuel > 0)
			{
				if(fuel > maxFuel) fuel = maxFuel;
				if(activated && InputManager.GetAxis(InputManager.Axis.Vertical) != 0) fuel -= fuelDrain*Time.deltaTime;
			}
		}
		if(fuel < 0)
		{
			fuel = 0;
			gameObject.SendMessage("OutOfFuel");
		}
	}
}
