/// <summary>
/// Data every scene shares: the frame with the soft labels, the sound settings and the
/// ScratchPad options.
/// </summary>
public class Data {
	public Frame mainFrame;
	public Data_Sound D_S = new Data_Sound();
	public Data_SP D_SP = new Data_SP();

	public Data(Frame f){
		mainFrame = f;
	}
}
