using UnityEngine;

/// <summary>
/// General work: random numbers and chances, zero padding, loading prefabs and collecting
/// garbage. The net ranking members are in MyWork_Net.cs.
/// </summary>
public partial class MyWork {
	public static void gcAll(){
		System.GC.Collect();
	}
	public static void gcStatic(){
		System.GC.Collect();
	}
	/// <summary>
	/// 0 to n-1.
	/// </summary>
	public int random(int n){
		return Random.Range(0, n);
	}
	/// <summary>
	/// True with a chance of p percent.
	/// </summary>
	public bool kakuritu(int p){
		return random(100) < p;
	}
	/// <summary>
	/// n padded with zeros to the digits: (5, 2) gives "05".
	/// </summary>
	public string zero(int n, int digits){
		return ("" + n).PadLeft(digits, '0');
	}
	public GameObject loadR(string path){
		return Resources.Load<GameObject>(path);
	}
	/// <summary>
	/// Makes the prefab at path and puts it under parent.
	/// </summary>
	public GameObject loadInstantiateUI(string path, Transform parent){
		GameObject o = Object.Instantiate(loadR(path));
		o.transform.SetParent(parent);
		return o;
	}
}
