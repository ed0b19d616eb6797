/// <summary>
/// Scenes gives one counter text of each kind a CounterUpdater set to it.
/// </summary>
public enum CounterType {
	Money,
	Crystals,
	Xp
}
