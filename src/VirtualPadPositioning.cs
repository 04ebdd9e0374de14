using UnityEngine;

/// <summary>
/// Where the on-screen pad's parts sit (cross keys, select, the two soft keys), in portrait and in
/// landscape. SaveData keeps the layout in use and the default one.
/// </summary>
public class VirtualPadPositioning {
	[System.Serializable]
	public class PartsData {
		public float x;
		public float y;
		public PartsData (float x, float y) {
			this.x = x;
			this.y = y;
		}
	}
	public static PartsData[] getDefaultP () {
		return new PartsData[]{ new PartsData (60, 120), new PartsData (180, 120), new PartsData (40, 40), new PartsData (200, 40) };
	}
	public static PartsData[] getDefaultL () {
		return new PartsData[]{ new PartsData (80, 100), new PartsData (560, 100), new PartsData (60, 320), new PartsData (580, 320) };
	}
}
