using UnityEngine;
using Xunit;

public class LevelTests
{
	[Fact]
	public void LevelStartSpawnsThePlayerAtASpawnPoint()
	{
		GameManager gm = Game.Level();
		GameObject player = Helpers.GetShooter();
		Assert.Equal("PlayerMaze(Clone)", player.name);
		Assert.Equal(gm.blueSpawns, gm.blueSpawns.GetChild(0).parent);
		Assert.Contains(player.transform.position.x, new[] { 0f, 2f, 4f });
		Assert.Same(player.transform.FindChild("Main Camera").GetComponent<Camera>(), gm.MainCamera);
	}
}
