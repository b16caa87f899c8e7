/*
 * Extension methods reading an int as packed 0xRRGGBB: bits 16–23 as X, 8–15 as Y, 0–7 as Z, with
 * higher bits ignored. Sums and differences return a P3 whose components may fall outside 0–255.
 */
namespace HalosProcessTools
	{
	internal static class Rgb
		{
		internal static P3 Sum (this int rgb0, int rgb1)
			{
			return new P3 ((rgb0 >> 16 & 0xFF) + (rgb1 >> 16 & 0xFF), (rgb0 >> 8 & 0xFF) + (rgb1 >> 8 & 0xFF), (rgb0 & 0xFF) + (rgb1 & 0xFF));
			}

		internal static P3 Sum (this int rgb0, int x, int y, int z)
			{
			return new P3 ((rgb0 >> 16 & 0xFF) + x, (rgb0 >> 8 & 0xFF) + y, (rgb0 & 0xFF) + z);
			}

		internal static P3 Sum (this int rgb, P3 p)
			{
			return new P3 ((rgb >> 16 & 0xFF) + p.X, (rgb >> 8 & 0xFF) + p.Y, (rgb & 0xFF) + p.Z);
			}

		internal static P3 Sub (this int rgb0, int rgb1)
			{
			// 0x102030.Sub(0x050505) gives (11, 27, 43); swapping the operands gives negatives.
			return new P3 ((rgb0 >> 16 & 0xFF) - (rgb1 >> 16 & 0xFF), (rgb0 >> 8 & 0xFF) - (rgb1 >> 8 & 0xFF), (rgb0 & 0xFF) - (rgb1 & 0xFF));
			}

		internal static P3 Sub (this int rgb, P3 p)
			{
			return new P3 ((rgb >> 16 & 0xFF) - p.X, (rgb >> 8 & 0xFF) - p.Y, (rgb & 0xFF) - p.Z);
			}

		internal static int DotProd (this int rgb0, int rgb1)
			{
			return (rgb0 >> 16 & 0xFF) * (rgb1 >> 16 & 0xFF) + (rgb0 >> 8 & 0xFF) * (rgb1 >> 8 & 0xFF) + (rgb0 & 0xFF) * (rgb1 & 0xFF);
			}

		internal static int DotProd (this int rgb0, int x, int y, int z)
			{
			return (rgb0 >> 16 & 0xFF) * x + (rgb0 >> 8 & 0xFF) * y + (rgb0 & 0xFF) * z;
			}

		internal static int DotProd (this int rgb, P3 p)
			{
			return (rgb >> 16 & 0xFF) * p.X + (rgb >> 8 & 0xFF) * p.Y + (rgb & 0xFF) * p.Z;
			}

		internal static int X (this int rgb)
			{
			return rgb >> 16 & 0xFF;
			}

		internal static int Y (this int rgb)
			{
			return rgb >> 8 & 0xFF;
			}

		internal static int Z (this int rgb)
			{
			return rgb & 0xFF;
			}
		}
	}
