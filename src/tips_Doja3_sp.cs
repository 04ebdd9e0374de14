/// <summary>
/// The ScratchPad helper; the options themselves are read and written by Data.D_SP.
/// </summary>
public class tips_Doja3_sp {
}
