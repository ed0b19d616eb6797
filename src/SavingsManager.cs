using Common;
using UnityEngine;

/// <summary>
/// Saved progress in PlayerPrefs: the scores, the selected train, each train's levels and the
/// bought locations.
/// </summary>
public static class SavingsManager {

	public static int Scores {
		get { return PlayerPrefs.GetInt("scores", 0); }
		set { PlayerPrefs.SetInt("scores", value); }
	}

	public static int CurrentTrain {
		get { return PlayerPrefs.GetInt("currentTrain", 0); }
		set { PlayerPrefs.SetInt("currentTrain", value); }
	}

	static readonly string[] parameterNames = { "engine", "brakes", "maxSpeed", "carriages" };

	static TrainParameter[] Parameters(TrainParams trainParams) {
		return new TrainParameter[] { trainParams.engine, trainParams.brakes, trainParams.maxSpeed, trainParams.carriages };
	}

	public static bool IsTrainSaved(int i) {
		return PlayerPrefs.HasKey("Train" + i + "owned");
	}

	public static void WriteTrainInfo(int i, TrainParams trainParams) {
		PlayerPrefs.SetInt("Train" + i + "owned", trainParams.isOwned ? 1 : 0);
		TrainParameter[] parameters = Parameters(trainParams);
		for (int p = 0; p < parameters.Length; p++) {
			PlayerPrefs.SetInt("Train" + i + parameterNames[p], parameters[p].currentLevel);
		}
		for (int k = 0; k < trainParams.carriagesCapacity.Length; k++) {
			PlayerPrefs.SetInt("Train" + i + "capacity" + k, trainParams.carriagesCapacity[k]);
		}
	}

	/// <summary>
	/// Writes the saved values into the objects that trainParams already holds, so that every
	/// holder of those objects sees them.
	/// </summary>
	public static void ReadTrainInfo(int i, ref TrainParams trainParams) {
		trainParams.isOwned = PlayerPrefs.GetInt("Train" + i + "owned", 0) == 1;
		TrainParameter[] parameters = Parameters(trainParams);
		for (int p = 0; p < parameters.Length; p++) {
			parameters[p].currentLevel = PlayerPrefs.GetInt("Train" + i + parameterNames[p], 0);
		}
		for (int k = 0; k < trainParams.carriagesCapacity.Length; k++) {
			trainParams.carriagesCapacity[k] = PlayerPrefs.GetInt("Train" + i + "capacity" + k, 0);
		}
	}

	public static void BuyLocation(int n) {
		PlayerPrefs.SetInt("Location" + n, 1);
	}
}
