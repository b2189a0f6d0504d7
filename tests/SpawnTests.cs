using UnityEngine;
using Xunit;

public class SpawnTests {
	[Fact]
	public void StageSpawnsTheChosenCarWithPlayerHandler() {
		Game.Load("Highway", carIndex: 1);

		Assert.Equal("Jeep(Clone)", Game.Car.name);
		Assert.NotNull(Game.Player);
		Assert.Equal(Object.FindObjectOfType<SceneVehicleSpawner>().transform.position, Game.Car.transform.position);
	}
}
