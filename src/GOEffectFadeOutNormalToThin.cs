using UnityEngine;

/// <summary>
/// Once enabled, fades its object's image from normal to thin in 0.2 s (the ranking window's
/// closing).
/// </summary>
public class GOEffectFadeOutNormalToThin : MonoBehaviour
{
	void Update()
	{
		UnityEngine.UI.Image img = GetComponent<UnityEngine.UI.Image>();
		Color c = img.color;
		c.a -= Time.deltaTime / 0.2f;
		img.color = c;
	}
}
