// Stand-in for the Standard Assets' Water3 script: holds the water mode the quality setting picks.
using UnityEngine;

public class Water3 : MonoBehaviour
{
	public enum WaterMode { Simple, Reflective, Refractive }

	public WaterMode m_WaterMode;
}
