// Stand-in for Unity's engine: the UI components and events that the scripts use.
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase { }

	public class UnityEvent<T0> : UnityEventBase {
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
	}
}

namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
		public Sprite sprite;
		public float fillAmount = 1;
	}

	/// <summary>
	/// Button is empty here, without the onClick event of Unity's Button.
	/// </summary>
	public class Button : Behaviour { }

	public class Slider : Behaviour {
		public float minValue, maxValue = 1;
		public bool interactable = true;
		public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();
		float current;
		// The value stays within minValue..maxValue; listeners hear of each change.
		public float value {
			get { return current; }
			set {
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v == current) return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class GridLayoutGroup : Behaviour {
		public int constraintCount;
		public TextAnchor childAlignment;
	}
}
