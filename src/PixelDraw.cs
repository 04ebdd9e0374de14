/// <summary>
/// Frame skipping for the pixel drawing: the host draws every frame it runs, so none is skipped.
/// </summary>
public class PixelDraw {
	public static bool drawSkip(){
		return false;
	}
}
