/*
 * On Awake, clones vehicles[CarIndex] at the spawner's position and rotation, with CarIndex 0 when
 * never saved, and gives the clone a PlayerHandler; Instance finds and caches the spawner.
 */
using UnityEngine;

public class SceneVehicleSpawner : MonoBehaviour {
	private static SceneVehicleSpawner _Instance;
	public enum GameType{highwayMode, arenaMode}
	public GameType _gameType;
	public GameObject[] vehicles;

	public static SceneVehicleSpawner Instance
	{
		get
		{
			if(_Instance == null)
			{ _Instance = GameObject.FindObjectOfType<SceneVehicleSpawner>(); }

			return _Instance;
		}
	}

	void Awake () 
	{
		//SPAWN THE CHOSEN CAR ON THE SPAWN POINT
		GameObject vehicle = Instantiate (vehicles[PlayerPrefs.GetInt("CarIndex")], transform.position, transform.rotation) as GameObject;
		vehicle.AddComponent<PlayerHandler>();
	}
}
