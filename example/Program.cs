/*
 * Builds a scene of GameObjects carrying the game's behaviours, nests the obstacles and score rows
 * under parents, plays three simulated seconds and prints what remains. Each object joins the
 * scene when it is constructed, and Awake runs as each component is added, so setup follows the
 * order of these lines.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

//---Does the host's part: builds the scene that Unity would load, plays it and prints what it shows
public static class Program
{
	public static void Main()
	{
		new GameObject("DradevexMediationLayer").AddComponent<DradevexMediationLayer>();
		new GameObject("DradevexListener").AddComponent<DradevexListenerScript>();
		new GameObject("AntiFraud").AddComponent<AntiFraud>();

		GameObject managerButtons = new GameObject("ManagerButtons");
		managerButtons.AddComponent<ConnectionScore>();
		managerButtons.AddComponent<ConnectionGetScore>();
		// Eight Text components, one on each child Row1 to Row8, fill the bestScores array in row
		// order.
		managerButtons.AddComponent<ManagerButtons>().bestScores = Enumerable.Range(1, 8).Select(i => Child(managerButtons, "Row" + i).AddComponent<Text>()).ToArray();

		GameObject obstacles = new GameObject("Obstacles");
		obstacles.AddComponent<ChangeSpritesObstacles>();
		Child(obstacles, "Checkpoints").AddComponent<Animator>();
		Child(obstacles, "Bat").AddComponent<Animator>();
		Child(obstacles, "Wolf").AddComponent<Animator>();
		// Skeleton sits two levels down, so it counts as active only while Group and Obstacles
		// both are.
		Child(Child(obstacles, "Group"), "Skeleton").AddComponent<Animator>();

		GameObject splash = new GameObject("Splash");
		splash.AddComponent<DisableGameObject>().delay = 2f;

		// At 1/30 s a frame this rounds to 90 frames, so the 2-second delay set on Splash falls
		// inside the run.
		Engine.Play(3f);

		foreach (Animator animator in new[] { "Checkpoints", "Bat", "Wolf", "Skeleton" }.Select(n => GameObject.Find(n).GetComponent<Animator>()))
			Console.WriteLine(animator.name + " controller: " + (animator.runtimeAnimatorController?.name ?? "none"));
		// Find skips inactive objects, and destroyed objects are gone from the scene, so both
		// kinds print as inactive.
		foreach (string name in new[] { "DradevexMediationLayer", "ManagerButtons", "Obstacles", "Splash" })
			Console.WriteLine(name + (GameObject.Find(name) != null ? " active" : " inactive"));
		Console.WriteLine("Mediation initialized: " + DradevexMediationLayer.instance.IsInitiliazed());
		Console.WriteLine("Ranking: " + string.Join(", ", ConnectionGetScore.scores));
	}

	private static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}
}
