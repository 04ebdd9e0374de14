using System.Collections;

/// <summary>
/// The Java Vector, as far as the game calls it.
/// </summary>
public class Vector {
	private ArrayList list = new ArrayList();

	public void addElement(object o){
		list.Add(o);
	}
	public void insertElementAt(object o, int i){
		list.Insert(i, o);
	}
	public object elementAt(int i){
		return list[i];
	}
	public void removeElementAt(int i){
		list.RemoveAt(i);
	}
	public int size(){
		return list.Count;
	}
}
