/// <summary>
/// Counts calls and shows an ad on every `every`-th one.
/// </summary>
public class AdsCounter {
	int every;
	int count;
	System.Action show;

	public AdsCounter(int every, System.Action show) {
		this.every = every;
		this.show = show;
	}

	public void Add() {
		count++;
		if (count % every == 0) {
			show();
		}
	}
}
