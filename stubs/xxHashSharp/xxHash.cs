// Stand-in of xxHashSharp: xxHash.CalculateHash is XXH32, computed by System.IO.Hashing's XxHash32.
using System;
using System.IO.Hashing;

namespace xxHashSharp
{
    public class xxHash
    {
        /// <summary>XXH32 of the first len bytes of buf (all of them when len is negative).</summary>
        public static uint CalculateHash(byte[] buf, int len = -1, uint seed = 0)
        {
            return XxHash32.HashToUInt32(buf.AsSpan(0, len < 0 ? buf.Length : len), unchecked((int)seed));
        }
    }
}
