using UnityEngine;

/// <summary>
/// Array making and clearing, the frame increment and the resource folders.
/// </summary>
public class Etc {
	public static int[][] newInt(int a, int b){
		int[][] x = new int[a][];
		for(int i=0;i<a;i++){
			x[i] = new int[b];
		}
		return x;
	}
	public static int[][][] newInt(int a, int b, int c){
		int[][][] x = new int[a][][];
		for(int i=0;i<a;i++){
			x[i] = newInt(b, c);
		}
		return x;
	}
	public static void clearInt(int[][] x){
		for(int i=0;i<x.Length;i++){
			for(int j=0;j<x[i].Length;j++){
				x[i][j] = 0;
			}
		}
	}
	/// <summary>
	/// How many 1/30 s frames the last frame took, at least 1; counters and steps are multiplied
	/// by it so that speed does not depend on the frame rate.
	/// </summary>
	public static int getFrameIncrement(){
		int n = (int)(Time.deltaTime * 30 + 0.5f);
		if(n < 1){
			n = 1;
		}
		return n;
	}
	/// <summary>
	/// Resource paths start here (Resources/ holds the game's files at its top).
	/// </summary>
	public static string getRootPath(){
		return "";
	}
	public static string getSoundPath(){
		return getRootPath() + "Sound/";
	}
}
