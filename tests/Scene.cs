using System;
using System.IO;
using UnityEngine;
using Xunit;

//---The engine's scene is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Scene
{
	//---What the engine and the stand-ins log while the action runs
	public static string Log(Action action)
	{
		// Console is restored in finally, so an action that throws does not leave later output
		// captured.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		// Parented so that destroying the parent removes its children too.
		child.transform.parent = parent.transform;
		return child;
	}
}
