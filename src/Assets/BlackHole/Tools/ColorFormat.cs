/*
 * Parses six hex digits into an opaque Color, one byte per channel scaled to 0..1. For example
 * "ff8000" gives (1, 128/255 ≈ 0.5, 0).
 */
using System.Globalization;
using UnityEngine;

namespace BlackHole.Tools
{
    public static class ColorFormat
    {
        // "rrggbb"; anything else is white.
        public static Color HexToRGB(string hex)
        {
            uint value;
            if (hex.Length != 6 || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
            {
                return Color.white;
            }
            return new Color((value >> 16) / 255f, ((value >> 8) & 0xff) / 255f, (value & 0xff) / 255f);
        }
    }
}
