// Stand-in for part of Unity's Standard Assets: the camera image effects that CameraEffect switches
// on and off. They keep the settings copied into them (Unity's defaults); no image is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects {

	/// <summary>
	/// Unity's SepiaTone derives from ImageEffectBase, which turns the component off when its
	/// shader is missing or unsupported. This one has no such check and stays enabled with a null
	/// shader.
	/// </summary>
	[RequireComponent(typeof(Camera))]
	public class SepiaTone : MonoBehaviour {
		public Shader shader;
	}

	[RequireComponent(typeof(Camera))]
	public class Grayscale : MonoBehaviour {
		public Shader shader;
		public Texture textureRamp;
		public float rampOffset;
	}

	[RequireComponent(typeof(Camera))]
	public class NoiseAndScratches : MonoBehaviour {
		public bool monochrome = true;
		public float grainIntensityMin = 0.1f;
		public float grainIntensityMax = 0.2f;
		public float grainSize = 2.0f;
		public float scratchIntensityMin = 0.05f;
		public float scratchIntensityMax = 0.25f;
		public float scratchFPS = 10.0f;
		public float scratchJitter = 0.01f;
		public Texture grainTexture;
		public Texture scratchTexture;
		public Shader shaderRGB;
		public Shader shaderYUV;
	}

	[RequireComponent(typeof(Camera))]
	public class BlurOptimized : MonoBehaviour {
		public enum BlurType {
			StandardGauss = 0,
			SgxGauss = 1
		}

		public int downsample = 1;
		public float blurSize = 3.0f;
		public int blurIterations = 2;
		public BlurType blurType = BlurType.StandardGauss;
		public Shader blurShader;
	}

	[RequireComponent(typeof(Camera))]
	public class BloomOptimized : MonoBehaviour {
		public enum BlurType {
			Standard = 0,
			Sgx = 1
		}

		public float threshold = 0.25f;
		public float intensity = 0.75f;
		public float blurSize = 1.0f;
		public int blurIterations = 1;
		public BlurType blurType = BlurType.Standard;
		public Shader fastBloomShader;
	}
}
