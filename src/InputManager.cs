/*
 * Maps game actions and movement axes onto Unity input for the keyboard, an XBOX360 pad or a PS3
 * pad, choosing the mapping from the static controlMethod. Callers use the static GetAxis,
 * GetButtonDown, GetButton and GetButtonUp, but an instance in the scene is needed because its
 * Start resets the method to Keyboard and its Update keeps the trigger latches. On XBOX360 the
 * fire actions come from the trigger axes JoyAxis5 and JoyAxis6, which rest at -1. The button
 * queries compare each trigger with its latch to tell the press, hold and release frames apart.
 * With debug set, Update also logs the joystick state.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {
	
	public enum ControlMethod {Keyboard, XBOX360, PS3};
	public enum ButtonAction {Fire1, Fire2, EnterVehicle, Special, StrafeLeft, StrafeRight, ChangeCamera, Escape};
	public enum Axis {Horizontal, Vertical, Strafe};
	public bool debug;
	/// <summary>
	/// Shared by all callers and every InputManager. Start of any instance sets it back to
	/// Keyboard, so a SetControlMethod call made before that Start is lost.
	/// </summary>
	static public ControlMethod controlMethod;
	private bool windows;
	/// <summary>
	/// Trigger latches: Update sets one once its axis leaves -1 and clears it once the axis reads
	/// exactly -1 again. They are static because the static button queries read them.
	/// </summary>
	private static bool xboxLeftTriggerDown;
	private static bool xboxRightTriggerDown;
	
	private void Start () {
		
		windows = Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.WindowsEditor;
		
		controlMethod = ControlMethod.Keyboard;
	}
	
	public static void SetControlMethod(ControlMethod newMethod) {
		controlMethod = newMethod;
	}
	
	/// <summary>
	/// Horizontal and Vertical come straight from the Unity axes of those names. Strafe is built
	/// from the strafe buttons of the current method, and any other value gives 0.
	/// </summary>
	public static float GetAxis(Axis axis) {
		
		switch (axis) {
		case Axis.Horizontal :
			return Input.GetAxis("Horizontal");
			break;
		case Axis.Vertical :
			return Input.GetAxis("Vertical");
			break;
		}
		
		if (axis == Axis.Strafe) {
			switch (controlMethod) {
			case ControlMethod.Keyboard :
			case ControlMethod.XBOX360 :
			case ControlMethod.PS3 :
				float strafe = 0f;
				if (GetButton(ButtonAction.StrafeLeft)) {
					strafe = -1f;
				}
				// Right overrides left: with both held, strafe becomes -1 and then 1, so the
				// result is 1. With neither held it stays 0.
				if (GetButton(ButtonAction.StrafeRight)) {
					strafe = 1f;
				}
				return strafe;
			}
		}
		
		return 0f;
	}
	
	/// <summary>
	/// True on the frame an action starts. Actions with no pad mapping, such as ChangeCamera and
	/// Escape on either pad, fall through the inner switch and give false.
	/// </summary>
	public static bool GetButtonDown(ButtonAction action) {
		
		switch (controlMethod) {
		case ControlMethod.Keyboard :
			// The enum name is used as the Unity button name, so Fire1 reads the button "Fire1".
			// Every action name, Escape included, must exist in the project's input settings.
			return Input.GetButtonDown(action.ToString());
			break;
		case ControlMethod.XBOX360 :
			switch(action) {
			case ButtonAction.Fire1 :				
				// Press frame: the trigger is off -1 while the latch is still clear. This is true
				// only if the call runs before Update sets the latch in that frame, and it then
				// stays false until the trigger returns to -1.
				return Input.GetAxis("JoyAxis6") > -1f && !xboxRightTriggerDown;
				break;
			case ButtonAction.Fire2 :
				return Input.GetAxis("JoyAxis5") > -1f && !xboxLeftTriggerDown;
				break;				
			case ButtonAction.StrafeLeft :
				return Input.GetKeyDown(KeyCode.JoystickButton13);
				break;
			case ButtonAction.StrafeRight :
				return Input.GetKeyDown(KeyCode.JoystickButton14);
				break;
			case ButtonAction.EnterVehicle :
				return Input.GetKeyDown(KeyCode.JoystickButton18);
				break;
			case ButtonAction.Special :
				return Input.GetKeyDown(KeyCode.JoystickButton16);
				break;
			}
			break;
		case ControlMethod.PS3 :
			switch(action) {
			case ButtonAction.Fire1 :
				return Input.GetKeyDown(KeyCode.JoystickButton9);
				break;
			case ButtonAction.Fire2 :
				return Input.GetKeyDown(KeyCode.JoystickButton8);
				break;
			case ButtonAction.StrafeLeft :
				return Input.GetKeyDown(KeyCode.JoystickButton10);
				break;
			case ButtonAction.StrafeRight :
				return Input.GetKeyDown(KeyCode.JoystickButton11);
				break;
			case ButtonAction.EnterVehicle :
				return Input.GetKeyDown(KeyCode.JoystickButton15);
				break;
			case ButtonAction.Special :
				return Input.GetKeyDown(KeyCode.JoystickButton14);
				break;
			}
			break;
		}
			
		return false;
	}
	
	/// <summary>
	/// True while an action is held, with the same per-method mappings as GetButtonDown.
	/// </summary>
	public static bool GetButton(ButtonAction action) {
		
		switch (controlMethod) {
		case ControlMethod.Keyboard :
			return Input.GetButton(action.ToString());
			break;
		case ControlMethod.XBOX360 :
			switch(action) {
			case ButtonAction.Fire1 :				
				// Holding needs the latch set and the trigger above 0, not merely off -1. A light
				// pull of -0.5 counts for GetButtonDown but not here.
				return Input.GetAxis("JoyAxis6") > 0 && xboxRightTriggerDown;
				break;
			case ButtonAction.Fire2 :
				return Input.GetAxis("JoyAxis5") > 0 && xboxLeftTriggerDown;
				break;				
			case ButtonAction.StrafeLeft :
				return Input.GetKey(KeyCode.JoystickButton13);
				break;
			case ButtonAction.StrafeRight :
				return Input.GetKey(KeyCode.JoystickButton14);
				break;
			case ButtonAction.EnterVehicle :
				return Input.GetKey(KeyCode.JoystickButton18);
				break;
			case ButtonAction.Special :
				return Input.GetKey(KeyCode.JoystickButton16);
				break;
			}
			break;
		case ControlMethod.PS3 :
			switch(action) {
			case ButtonAction.Fire1 :
				return Input.GetKey(KeyCode.JoystickButton9);
				break;
			case ButtonAction.Fire2 :
				return Input.GetKey(KeyCode.JoystickButton8);
				break;
			case ButtonAction.StrafeLeft :
				return Input.GetKey(KeyCode.JoystickButton10);
				break;
			case ButtonAction.StrafeRight :
				return Input.GetKey(KeyCode.JoystickButton11);
				break;
			case ButtonAction.EnterVehicle :
				return Input.GetKey(KeyCode.JoystickButton15);
				break;
			case ButtonAction.Special :
				return Input.GetKey(KeyCode.JoystickButton14);
				break;
			}
			break;
		}	
		
		return false;
	}
	
	/// <summary>
	/// Release-frame twin of GetButtonDown, with the same mappings and the same false for unmapped
	/// actions.
	/// </summary>
	public static bool GetButtonUp(ButtonAction action) {
		
		switch (controlMethod) {
		case ControlMethod.Keyboard :
			return Input.GetButtonUp(action.ToString());
			break;
		case ControlMethod.XBOX360 :
			switch(action) {
			case ButtonAction.Fire1 :
				// The release frame: the trigger is back at rest while the latch is still set, as
				// the press frame is the first pull while it is still clear.
				return Input.GetAxis("JoyAxis6") == -1f && xboxRightTriggerDown;
				break;
			case ButtonAction.Fire2 :
				return Input.GetAxis("JoyAxis5") == -1f && xboxLeftTriggerDown;
				break;				
			case ButtonAction.StrafeLeft :
				return Input.GetKeyUp(KeyCode.JoystickButton13);
				break;
			case ButtonAction.StrafeRight :
				return Input.GetKeyUp(KeyCode.JoystickButton14);
				break;
			case ButtonAction.EnterVehicle :
				return Input.GetKeyUp(KeyCode.JoystickButton18);
				break;
			case ButtonAction.Special :
				return Input.GetKeyUp(KeyCode.JoystickButton16);
				break;
			}
			break;
		case ControlMethod.PS3 :
			switch(action) {
			case ButtonAction.Fire1 :
				return Input.GetKeyUp(KeyCode.JoystickButton9);
				break;
			case ButtonAction.Fire2 :
				return Input.GetKeyUp(KeyCode.JoystickButton8);
				break;
			case ButtonAction.StrafeLeft :
				return Input.GetKeyUp(KeyCode.JoystickButton10);
				break;
			case ButtonAction.StrafeRight :
				return Input.GetKeyUp(KeyCode.JoystickButton11);
				break;
			case ButtonAction.EnterVehicle :
				return Input.GetKeyUp(KeyCode.JoystickButton15);
				break;
			case ButtonAction.Special :
				return Input.GetKeyUp(KeyCode.JoystickButton14);
				break;
			}
			break;
		}
		
		return false;
	}
			
	public void Update() {
		
		// The latches change only while XBOX360 is selected. Under another method they keep their
		// last value.
		if (controlMethod == ControlMethod.XBOX360) {
			// Clearing is checked before setting. A trigger that reads -1 clears its latch, and
			// the latch is set again only on a later frame that reads above -1.
			if (xboxLeftTriggerDown) {
				if(Input.GetAxis("JoyAxis5") == -1) {
					xboxLeftTriggerDown = false;
				}
			}
			
			if (xboxRightTriggerDown) {
				if(Input.GetAxis("JoyAxis6") == -1) {
					xboxRightTriggerDown = false;
				}
			}
			
			if (!xboxLeftTriggerDown && Input.GetAxis("JoyAxis5") > -1) {
				xboxLeftTriggerDown = true;
			}
			
			if (!xboxRightTriggerDown && Input.GetAxis("JoyAxis6") > -1) {
				xboxRightTriggerDown = true;
			}
		}
		
		// Logs each held joystick button 0 to 19 and each axis 3 to 8 that is not 0. The triggers
		// rest at -1, so axes 5 and 6 log even when untouched.
		if (debug) {
			if(Input.GetKey(KeyCode.JoystickButton0)) {
				Debug.Log("Joystick button 0 pressed");
			}
			
			if(Input.GetKey(KeyCode.JoystickButton1)) {
				Debug.Log("Joystick button 1 pressed");
			}
			
			if(Input.GetKey(KeyCode.JoystickButton2)) {
				Debug.Log("Joystick button 2 pressed");
			}
			
			if(Input.GetKey(KeyCode.JoystickButton3)) {
				Debug.Log("Joystick button 3 pressed");
			}
			
			if(Input.GetKey(KeyCode.JoystickButton4)) {
				Debug.Log("Joystick button 4 pressed");
			}
			
			if(Input.GetKey(KeyCode.JoystickButton5)) {
				Debug.Log("Joystick button 5 pressed");
			}
			
			if(Input.GetKey(KeyCode.JoystickButton6)) {
				Debug.Log("Joystick button 6 pressed");
			}
			
			if(Input.GetKey(KeyCode.JoystickButton7)) {
				Debug.Log("Joystick button 7 pressed");
			}
			
			if(Input.GetKey(KeyCode.JoystickButton8)) {
				Debug.Log("Joystick button 8 pressed");
			}
			
			if(Input.GetKey(KeyCode.JoystickButton9)) {
				Debug.Log("Joystick button 9 pressed");
			}
			if(Input.GetKey(KeyCode.JoystickButton10)) {
				Debug.Log("Joystick button 10 pressed");
			}
			
			if(Input.GetKey(KeyCode.JoystickButton11)) {
				Debug.Log("Joystick button 11 pressed");
			}
			
			if(Input.GetKey(KeyCode.JoystickButton12)) {
				Debug.Log("Joystick button 12 pressed");
			}
			
			if(Input.GetKey(KeyCode.JoystickButton13)) {
				Debug.Log("Joystick button 13 pressed");
			}
			
			if(Input.GetKey(KeyCode.JoystickButton14)) {
				Debug.Log("Joystick button 14 pressed");
			}
			
			if(Input.GetKey(KeyCode.JoystickButton15)) {
				Debug.Log("Joystick button 15 pressed");
			}
			
			if(Input.GetKey(KeyCode.JoystickButton16)) {
				Debug.Log("Joystick button 16 pressed");
			}
			
			if(Input.GetKey(KeyCode.JoystickButton17)) {
				Debug.Log("Joystick button 17 pressed");
			}
			
			if(Input.GetKey(KeyCode.JoystickButton18)) {
				Debug.Log("Joystick button 18 pressed");
			}
			
			if(Input.GetKey(KeyCode.JoystickButton19)) {
				Debug.Log("Joystick button 19 pressed");
			}
			
			if (Input.GetAxis("JoyAxis3") != 0) {
				Debug.Log("joystick axis 3 : " + Input.GetAxis("JoyAxis3"));
			}
			
			if (Input.GetAxis("JoyAxis4") != 0) {
				Debug.Log("joystick axis 4 : " + Input.GetAxis("JoyAxis4"));
			}
			
			if (Input.GetAxis("JoyAxis5") != 0) {
				Debug.Log("joystick axis 5 : " + Input.GetAxis("JoyAxis5"));
			}
			
			if (Input.GetAxis("JoyAxis6") != 0) {
				Debug.Log("joystick axis 6 : " + Input.GetAxis("JoyAxis6"));
			}
			
			if (Input.GetAxis("JoyAxis7") != 0) {
				Debug.Log("joystick axis 7 : " + Input.GetAxis("JoyAxis7"));
			}
			
			if (Input.GetAxis("JoyAxis8") != 0) {
				Debug.Log("joystick axis 8 : " + Input.GetAxis("JoyAxis8"));
			}
		}
		
		
	} 
	
}
