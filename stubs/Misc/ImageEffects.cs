// Stand-ins for camera image-effect add-ons (Amplify Color, the standard-assets bloom/depth of
// field/lens aberrations, Kino analog glitch): plain components that keep their settings; there is
// no renderer, so nothing is drawn.
using System;
using UnityEngine;

namespace AmplifyColor
{
	public enum Quality
	{
		Mobile,
		Standard,
	}
}

public class AmplifyColorEffect : MonoBehaviour
{
	public AmplifyColor.Quality QualityLevel = AmplifyColor.Quality.Standard;
	public float BlendAmount;
	public Texture LutTexture;
	public Texture LutBlendTexture;
}

namespace UnityStandardAssets.ImageEffects
{
	public class BloomOptimized : MonoBehaviour
	{
		public float threshold;
		public float intensity;
		public float blurSize;
		public int blurIterations;
	}

	public class DepthOfField : MonoBehaviour
	{
	}
}

namespace UnityStandardAssets.CinematicEffects
{
	public class LensAberrations : MonoBehaviour
	{
	}
}

namespace Kino
{
	public class AnalogGlitch : MonoBehaviour
	{
		public float scanLineJitter;
	}
}
