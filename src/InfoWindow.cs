using UnityEngine;

/// <summary>
/// お知らせ窓 (Prefabs/InfoWindow): shows its text until its OK button is pressed.
/// </summary>
public class InfoWindow : MonoBehaviour
{
	public UnityEngine.UI.Text text;

	/// <summary>
	/// Opens a notice under parent (the Canvas when none is given).
	/// </summary>
	public static void makeOK(string str, Transform parent = null)
	{
		if(parent == null) parent = GameObject.Find("Canvas").transform;
		GameObject ob = new MyWork().loadInstantiateUI("Prefabs/InfoWindow", parent);
		ob.GetComponent<InfoWindow>().text.text = str;
	}

	public void button_ok()
	{
		My.GameData.seOK();
		Destroy(gameObject);
	}
}
