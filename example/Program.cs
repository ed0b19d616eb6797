/*
 * Runs the game headless from typed commands: it registers the code-built scenes, requests
 * Loading, takes one Host.Step so the pending scene is swapped in, then feeds each line of
 * standard input to Run until input ends. Run acts on the live objects that Host.Objects()
 * returns, finding types and members by reflection. An exception from any command is printed, and
 * the loop goes on to the next line.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the first scene, then plays the player's part from commands read one a
/// line from standard input.
/// </summary>
public static class Program {

	public static void Main() {
		Scenes.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
		Host.Step();
		string line;
		while ((line = Console.ReadLine()) != null) {
			try {
				Run(line);
			} catch (Exception e) {
				Console.WriteLine("Error: " + e.Message);
			}
		}
	}

	public static void Run(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		// Words after the second are joined back into one argument, so "click A.B x y" gives "x
		// y"; with two words or fewer it is null.
		string arg = words.Length > 2 ? string.Join(" ", words.Skip(2)) : null;
		switch (words[0]) {
		case "frames":
			for (int i = int.Parse(words[1]); i > 0; i--) Host.Step();
			break;
		case "click": {
			Type type = Find(words[1].Split('.')[0]);
			// Only public methods are searched, and the first one with this name is taken if it
			// has one parameter when an argument is given, or none otherwise.
			MethodInfo method = type.GetMethods().First(m => m.Name == words[1].Split('.')[1] && m.GetParameters().Length == (arg == null ? 0 : 1));
			object[] args = arg == null ? new object[0] : new object[] { Convert.ChangeType(arg, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
			method.Invoke(method.IsStatic ? null : First(type), args);
			break;
		}
		case "slider":
			Named(words[1]).GetComponent<Slider>().value = float.Parse(words[2], CultureInfo.InvariantCulture);
			break;
		case "activate":
			Named(words[1]).SetActive(bool.Parse(words[2]));
			break;
		case "get": {
			Type type = Find(words[1].Split('.')[0]);
			MemberInfo member = type.GetMember(words[1].Split('.')[1], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)[0];
			bool isStatic = member is FieldInfo f ? f.IsStatic : ((PropertyInfo)member).GetMethod.IsStatic;
			// Unlike First, this also searches inactive objects.
			object target = isStatic ? null : Host.Objects().Select(g => g.GetComponent(type)).First(c => c != null);
			object value = member is FieldInfo field ? field.GetValue(target) : ((PropertyInfo)member).GetValue(target);
			Console.WriteLine(words[1] + " = " + value);
			break;
		}
		case "texts":
			foreach (GameObject g in Host.Objects())
				if (g.activeInHierarchy && g.GetComponent<Text>() != null && g.GetComponent<Text>().enabled) Console.WriteLine(g.name + ": " + g.GetComponent<Text>().text);
			break;
		default:
			Console.WriteLine("Commands: frames N, click Type.Method [arg], slider Name value, activate Name true|false, get Type.member, texts");
			break;
		}
	}

	static Type Find(string name) {
		// A name found in none of the three places gives null, and the caller's next use of it
		// throws.
		return typeof(Control).Assembly.GetType(name) ?? typeof(Host).Assembly.GetType("UnityEngine." + name) ?? typeof(Host).Assembly.GetType("UnityEngine.UI." + name);
	}

	static Component First(Type type) {
		return Host.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent(type)).First(c => c != null);
	}

	static GameObject Named(string name) {
		return Host.Objects().First(g => g.name == name);
	}
}
