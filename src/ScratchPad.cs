using System.IO;
using UnityEngine;

/// <summary>
/// The ScratchPad options (Data.D_SP), kept in a file under Application.persistentDataPath as the
/// values of op separated by commas: op[0] the music volume step, op[1] the effect volume step,
/// op[6] the high score.
/// </summary>
public class Data_SP {
	public int[] op = new int[7];
	public int hiscore;
	/// <summary>
	/// True when nothing was stored yet: the first launch.
	/// </summary>
	public bool firstAction;

	string path () {
		return Application.persistentDataPath + "/scratchpad.txt";
	}
	/// <summary>
	/// Reads the stored options. On the first launch both volume steps start at 3 of 5 and are
	/// stored at once, so that the next launch is not taken for a first one.
	/// </summary>
	public void input () {
		firstAction = !File.Exists (path ());
		if (firstAction) {
			op = new int[7];
			op[0] = 3;
			op[1] = 3;
			write (1);
			return;
		}
		string[] s = File.ReadAllText (path ()).Split (',');
		for (int i = 0; i < op.Length; i++) {
			op[i] = int.Parse (s[i]);
		}
	}
	/// <summary>
	/// 0 stores hiscore as the high score (op[6]), 1 the volume steps put in op[0] and op[1].
	/// </summary>
	public void write (int n) {
		if (n == 0) {
			op[6] = hiscore;
		}
		File.WriteAllText (path (), string.Join (",", op));
	}
}
