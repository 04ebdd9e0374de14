using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

public class BrightnessTests {
	// The host's part: "__Internal" (what an iOS build links in) is the stand-in library built
	// from stubs/brightness/brightness.c and copied beside the program.
	static BrightnessTests () {
		NativeLibrary.SetDllImportResolver (typeof (iPhoneMyWork).Assembly, (name, asm, path) =>
			name == "__Internal" ? NativeLibrary.Load (Path.Combine (AppContext.BaseDirectory, "libbrightness.so")) : IntPtr.Zero);
	}

	[Fact]
	public void setThenGetThenDefaultPutsBackTheScreensBrightness () {
		float first = iPhoneMyWork.GetScreenBrightness ();
		iPhoneMyWork.SetScreenBrightness (0.3f);
		Assert.Equal (0.3f, iPhoneMyWork.GetScreenBrightness ());
		iPhoneMyWork.SetScreenBrightness (0.8f);
		iPhoneMyWork.SetScreenBrightnessDefault ();
		Assert.Equal (first, iPhoneMyWork.GetScreenBrightness ());
	}
}
