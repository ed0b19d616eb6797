namespace Common {
	/// <summary>
	/// One upgradeable parameter of a train: its level, its highest level and the cost of each
	/// upgrade from a level.
	/// </summary>
	[System.Serializable]
	public class TrainParameter {
		public int currentLevel;
		public int maxLevel;
		public int[] upgradeCost;
	}
}
