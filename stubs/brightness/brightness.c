/*
 * Stands in for the native iOS brightness functions that iPhoneMyWork imports from "__Internal"
 * (an iOS build links them in). There is no device screen here: the library keeps the brightness
 * that was set, and the one the screen had before the game first set it, which
 * setScreenBrightnessDefault puts back.
 */

/* 端末の明るさ (起動時の値) */
static float brightness = 0.5f;
static float brightnessDefault = 0.5f;
static int saved = 0;

void setScreenBrightness(float x)
{
	if (!saved) {
		brightnessDefault = brightness;
		saved = 1;
	}
	brightness = x;
}

void setScreenBrightnessDefault(void)
{
	brightness = brightnessDefault;
}

float getScreenBrightness(void)
{
	return brightness;
}
