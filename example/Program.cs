/*
 * Plays the game through without input: loads the main menu, calls the handlers as their buttons
 * would, fakes the car's trigger contacts with SendMessage, and prints labels and saved coins.
 * Scenes.Run between calls lets frames pass, so Start, Update and coroutines act on each step.
 */
using System;
using UnityEngine;

// A short walk through the game, doing Unity's part: main menu, a car, the showroom, the highway stage, coins, the dead zone, back to the menu.
public static class Program {
	public static void Main() {
		// Saved values start empty, so coins and the car index read as 0, which is what GetInt
		// gives for a missing key.
		PlayerPrefs.DeleteAll();
		Scenes.Load("MainMenu");
		Scenes.Run(0.1f);
		MenuHandlerMainMenu menu = MenuHandlerMainMenu.Instance;
		Console.WriteLine("Main menu: coins " + menu.coinsLabel.text);

		menu.SelectCar(1);
		menu.ShowroomMenu();
		Scenes.Run(0.1f);
		Console.WriteLine("Showroom: " + menu.showroom.GetComponentInChildren<RCCCarControllerV2>().name);
		menu.ShowroomMenu();

		menu.SelectScene("Highway");
		menu.StartScene();
		Scenes.Run(3.6f);
		// The car prefabs are out of the scene list, so the first active object tagged Player is
		// the clone the spawner made.
		GameObject car = GameObject.FindGameObjectWithTag("Player");
		Console.WriteLine("Stage " + Application.loadedLevel + ": driving " + car.name);

		car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 15);
		Scenes.Run(1);
		foreach (string coins in new[] { "TwentyFiveCoins", "HundredCoins", "FiveHundredCoins" })
			car.SendMessage("OnTriggerEnter", GameObject.Find(coins).GetComponent<Collider>());
		Scenes.Run(0.1f);
		MenuHandlerGameplay gameplay = MenuHandlerGameplay.Instance;
		Console.WriteLine("Coins collected in the stage: " + gameplay.totalPointsLabel.text + ", energy bar " + gameplay.totalEnergyBar.value.ToString("0.00"));

		car.SendMessage("OnTriggerEnter", GameObject.Find("DeadZone").GetComponent<Collider>());
		Scenes.Run(3);
		Console.WriteLine("Game over: total " + gameplay.gameoverCanvas.GetComponentInChildren<DisplayTotal>().GetComponent<UnityEngine.UI.Text>().text + ", coins saved " + PlayerPrefs.GetInt("PlayerCoins"));

		gameplay.MainMenu();
		Scenes.Run(0.1f);
		Console.WriteLine("Main menu: coins " + MenuHandlerMainMenu.Instance.coinsLabel.text);
	}
}
