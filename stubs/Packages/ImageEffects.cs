// Stand-in for Unity Standard Assets image effects: the motion blur component holds its settings and draws nothing.
namespace UnityStandardAssets.ImageEffects
{
	public class ImageEffectBase : UnityEngine.MonoBehaviour
	{
		public UnityEngine.Shader shader;
	}

	public class MotionBlur : ImageEffectBase
	{
		public float blurAmount;
	}
}
