using UnityEngine;
using System.Collections.Generic;
public static class Global {
	public static bool reverse=false;
	public static bool right=false;
	public struct Ship{
		public string name;
		public float spent;
		public float health;
		public float speed;
		public float rotationspeed;
		public float damage;
		public float range;//How far a ship can send shoting
		public float boom;//Приблизительный радиус взрыва (LOGIC)(FX)
		public float accuracy;//Точность. Если ниже 100, снаряд может полететь в любую строну
		public int canon;//Место вылета боеприпаса(колличество если для несольких ружей)
		public float bullettime;//Time,how long effect of shoting exists
	};
	
	public struct TrainStat{
		public string name;
		public float spent;
		public float speed;//Скорость поезда, чем выше, тем быстрее.
		public float engine;//Максимальная скорость, на которую способен поезд
		public float breakes;//Торможение. При быстром торможении, поезд получает повреждения
		public int vagoncount;//Колличество вагонов, тесно связл с людьми, очками перегрузки и очками штрафа
		public List<float> vagon;
		public float peoplesinvagon;//Колличество человек в Вагонах
	};
	public static float DAMAGEPlayer;

	public static int TrainSelect=0;
	public static int Score = 0;
	public static int currentLVL=0;
	/// <summary>
	/// Static state lasts for the whole run across scenes. Sizes are fixed at 7 ships and 6 trains.
	/// Entries keep default values, with null names and vagon lists and zero stats, until set.
	/// </summary>
	public static Global.Ship[] ships=new Global.Ship[7];
	public static Global.TrainStat[] train=new Global.TrainStat[6];
}
