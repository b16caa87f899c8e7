using System.Diagnostics;

namespace HalosProcessTools
{
  [DebuggerDisplay("{X}, {Y}, {Z}")]
  internal class P3
  {
    internal int X, Y, Z;

    internal P3() { }
    internal P3(int x, int y, int z) { X = x; Y = y; Z = z; }
    /// <summary>
    /// Each byte cast keeps one 8-bit channel, so components land in 0..255; 0x123456 gives 18, 52,
    /// 86.
    /// </summary>
    internal P3(int rgb) { X = (byte)(rgb >> 16); Y = (byte)(rgb >> 8); Z = (byte)rgb; }

    internal long M2 { get { return (long)X * X + (long)Y * Y + (long)Z * Z; } }

    internal void Invert() { X = -X; Y = -Y; Z = -Z; }

    public static P3 operator -(P3 p) { return new P3(-p.X, -p.Y, -p.Z); }
    public static P3 operator +(P3 p1, P3 p2) { return new P3(p1.X + p2.X, p1.Y + p2.Y, p1.Z + p2.Z); }
    public static P3 operator -(P3 p1, P3 p2) { return new P3(p1.X - p2.X, p1.Y - p2.Y, p1.Z - p2.Z); }
    public static P3 operator +(P3 p, int rgb) { return new P3(p.X + (byte)(rgb >> 16), p.Y + (byte)(rgb >> 8), p.Z + (byte)rgb); }
    public static P3 operator -(P3 p, int rgb) { return new P3(p.X - (byte)(rgb >> 16), p.Y - (byte)(rgb >> 8), p.Z - (byte)rgb); }
    public static long operator *(P3 p1, P3 p2) { return (long)p1.X * p2.X + (long)p1.Y * p2.Y + (long)p1.Z * p2.Z; }
    public static P3 operator ^(P3 p1, P3 p2) { return new P3(p1.Y * p2.Z - p1.Z * p2.Y, p1.Z * p2.X - p1.X * p2.Z, p1.X * p2.Y - p1.Y * p2.X); }
    public static P3 operator *(P3 p, int k) { return new P3(k * p.X, k * p.Y, k * p.Z); }
    public static P3 operator /(P3 p, int k) { return new P3(p.X / k, p.Y / k, p.Z / k); }
    public static bool operator ==(P3 p1, P3 p2) { return ReferenceEquals(p1, p2) || !ReferenceEquals(p1, null) && !ReferenceEquals(p2, null) && p1.X == p2.X && p1.Y == p2.Y && p1.Z == p2.Z; }
    public static bool operator !=(P3 p1, P3 p2) { return !(p1 == p2); }
    /// <summary>
    /// Products are taken in long before dividing, so X*num cannot overflow int; results truncate
    /// toward zero, e.g. 200*3/4 = 150.
    /// </summary>
    public P3 Frac(long num, long den) { return new P3((int)(X * num / den), (int)(Y * num / den), (int)(Z * num / den)); }
    /// <summary>
    /// Shifts are unmasked, so the packed value is a 24-bit colour only when every component lies
    /// in 0..255.
    /// </summary>
    public static implicit operator int(P3 p) { return (p.X << 16) | (p.Y << 8) | p.Z; }
    public static explicit operator P3(int rgb) { return new P3(rgb); }
  }
}
