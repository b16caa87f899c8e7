/*
 * Common contract for hull parts: a color's projection point and squared distance.
 */
namespace HalosProcessTools
	{
	internal interface PhRgbItem
		{
		int ProjectionPoint (int rgb);
		int ProjDistSqr (int rgb);
		}
	}
