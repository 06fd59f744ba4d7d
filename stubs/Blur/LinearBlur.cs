// Stands in for LANNEVAN.Util.LinearBlur: with no renderer there are no pixels to blur, so the image comes back as given.
using UnityEngine;

namespace LANNEVAN.Util
{
	public static class LinearBlur
	{
		public static Texture2D Blur(Texture2D image, int radius, int iterations) { return image; }
	}
}
