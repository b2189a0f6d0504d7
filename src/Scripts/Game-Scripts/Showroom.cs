/*
 * SpawnCar destroys any car already shown, clones cars[CarIndex] at the showroom's place and
 * parents it under the showroom; Instance finds and caches the showroom.
 */
using UnityEngine;

public class Showroom : MonoBehaviour {
	private static Showroom _Instance;
	public GameObject[] cars;
	GameObject shownCar;

	public static Showroom Instance
	{
		get
		{
			if(_Instance == null)
			{ _Instance = GameObject.FindObjectOfType<Showroom>(); }

			return _Instance;
		}
	}

	public void SpawnCar(){
		if (shownCar)
		{
			Destroy(shownCar);
		}

		shownCar = Instantiate (cars[PlayerPrefs.GetInt("CarIndex")], transform.position, transform.rotation) as GameObject;
		shownCar.transform.SetParent (transform);
	}
}
