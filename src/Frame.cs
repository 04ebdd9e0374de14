/// <summary>
/// The DoJa Frame: holds the two soft-key labels shown under the screen.
/// </summary>
public class Frame {
	public string[] softLabel = new string[2];
}
