using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the scenes of the example as the program does: a scene is loaded, the player's clicks and
/// slider moves go to the scripts, frames run.
/// </summary>
public abstract class Play {
	static Play() {
		Scenes.Register();
	}

	protected Play() {
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
	}

	// The scene is built and awake; Start runs with the next frame.
	protected static void Load(string scene) {
		SceneManager.LoadScene(scene);
		Host.Step();
	}

	protected static void Frames(int count) {
		for (int i = 0; i < count; i++) Host.Step();
	}

	// Runs frames until the condition holds, failing after max frames.
	protected static void Until(Func<bool> condition, int max = 6000) {
		for (int i = 0; !condition(); i++) {
			Assert.True(i < max, "condition not reached");
			Host.Step();
		}
	}

	// Level 1 from the menu, so that the garage hands the selected train on to the game.
	protected static void StartGame() {
		Load("Menu");
		Frames(1);
		UnityEngine.Object.FindObjectOfType<MenuManager>().btnLevel(1);
		Host.Step();
		Assert.Equal("Game", Application.loadedLevelName);
	}

	// The first train as saved by the garage: owned, with this many carriages.
	protected static void SaveFirstTrain(int carriages) {
		PlayerPrefs.SetInt("Train0owned", 1);
		PlayerPrefs.SetInt("Train0carriages", carriages);
	}

	protected static T Find<T>() where T : UnityEngine.Object {
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	protected static GameObject Named(string name) {
		return Host.Objects().First(g => g.name == name);
	}

	protected static string TextOf(string name) {
		return Named(name).GetComponent<Text>().text;
	}

	protected static void Slide(string name, float value) {
		Named(name).GetComponent<Slider>().value = value;
	}

	protected static object Field(object target, string name) {
		return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}

	protected static void SetField(object target, string name, object value) {
		target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	protected static string Logged(Action action) {
		System.IO.TextWriter console = Console.Out;
		System.IO.StringWriter log = new System.IO.StringWriter();
		Console.SetOut(log);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return log.ToString();
	}

	protected static float Speed { get { return Train.Instance.speed; } }
}
