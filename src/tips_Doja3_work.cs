/// <summary>
/// Sets the two soft-key labels of a frame.
/// </summary>
public class tips_Doja3_work {
	public void setSoftLabel(Frame f, string left, string right){
		f.softLabel[0] = left;
		f.softLabel[1] = right;
	}
}
