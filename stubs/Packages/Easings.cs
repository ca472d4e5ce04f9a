// Stand-in for the Easings helper: standard easing curves on p in [0, 1].
using System;

public static class Easings
{
	public enum Functions { Linear, SineEaseIn, BackEaseInOut }

	public static float Interpolate(float p, Functions function)
	{
		switch (function)
		{
			case Functions.SineEaseIn: return SineEaseIn(p);
			case Functions.BackEaseInOut: return BackEaseInOut(p);
			default: return p;
		}
	}

	public static float CircularEaseOut(float p) { return (float)Math.Sqrt((2f - p) * p); }

	static float SineEaseIn(float p) { return (float)Math.Sin((p - 1f) * Math.PI / 2) + 1f; }

	static float BackEaseInOut(float p)
	{
		if (p < 0.5f)
		{
			float f = 2f * p;
			return 0.5f * (f * f * f - f * (float)Math.Sin(f * Math.PI));
		}
		float g = 2f - 2f * p;
		return 0.5f * (1f - (g * g * g - g * (float)Math.Sin(g * Math.PI))) + 0.5f;
	}
}
