/*
 * Pairs a GUISprite with a Unity Transform as plain data, with no behavior.
 */
using UnityEngine;

public class RadarBlip
{
	public GUISprite sprite;
	public Transform transform;
}
