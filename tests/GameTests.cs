/*
 * Checks three pieces of game code on the engine: a saved Game survives DataManager's Save and
 * Load, ChangeSpritesObstacles gives each animator under its group, nested ones included, a
 * controller of the current level's set, and DisableGameObject turns its object off only once its
 * delay has been played.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	[Fact]
	public void SavedGameIsReadBackFromItsFile()
	{
		DataManager.savedGames = new Game { NAME = "Ann", TOKEN = "t1", position = 3, MAX_LVL_2 = 40 };
		DataManager.Save();
		// Emptying the game before Load makes the assertion prove the values came back from the
		// file.
		DataManager.savedGames = new Game();
		DataManager.Load();
		Assert.Equal(("Ann", "t1", 3, 40), (DataManager.savedGames.NAME, DataManager.savedGames.TOKEN, DataManager.savedGames.position, DataManager.savedGames.MAX_LVL_2));
	}

	[Fact]
	public void ObstaclesGetControllersOfTheLevelsSetButCheckpoints()
	{
		ManagerButtons.numLevel = 3;
		GameObject group = new GameObject("Obstacles");
		group.AddComponent<ChangeSpritesObstacles>();
		Animator checkpoints = Scene.Child(group, "Checkpoints").AddComponent<Animator>();
		Animator bat = Scene.Child(group, "Bat").AddComponent<Animator>();
		Animator nested = Scene.Child(Scene.Child(group, "Pack"), "Eye").AddComponent<Animator>();
		Engine.Play(0.1f);
		// Checkpoints keeps no controller, while Bat and the grandchild Eye each get one.
		Assert.Null(checkpoints.runtimeAnimatorController);
		foreach (Animator animator in new[] { bat, nested })
			Assert.Contains(animator.runtimeAnimatorController.name, new[] { "eye_2", "zombie_2", "bat" });
	}

	[Fact]
	public void SplashIsDisabledOnceItsDelayIsPlayed()
	{
		GameObject splash = new GameObject("Splash");
		splash.AddComponent<DisableGameObject>().delay = 1f;
		Engine.Play(0.5f);
		Assert.True(splash.activeSelf);
		// The two plays add up to 1.1 s, past the 1 s delay, while 0.5 s alone was not.
		Engine.Play(0.6f);
		Assert.False(splash.activeSelf);
	}
}
