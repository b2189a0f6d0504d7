/*
 * Holds the highway's near-miss clips and traffic-car layer mask; Instance finds the scene's
 * handler on first use and caches it.
 */
using UnityEngine;

public class HighwayHandler : MonoBehaviour {
	private static HighwayHandler _Instance;
	public AudioClip[] nearMissClips;
	public LayerMask trafficCarsLayer;

	public static HighwayHandler Instance
	{
		get
		{
			if(_Instance == null)
			{ _Instance = GameObject.FindObjectOfType<HighwayHandler>(); }

			return _Instance;
		}
	}
}
