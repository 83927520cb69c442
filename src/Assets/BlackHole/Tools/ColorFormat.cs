using System.Globalization;
using UnityEngine;

namespace BlackHole.Tools
{
    public static class ColorFormat
    {
        // "rrggbb" or "rrggbbaa", with or without '#'; anything else is white.
        public static Color HexToRGB(string hex)
        {
            hex = (hex ?? string.Empty).TrimStart('#');
            uint value;
            if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
            {
                return Color.white;
            }
            if (hex.Length == 6)
            {
                value = (value << 8) | 0xff;
            }
            return new Color((value >> 24) / 255f, ((value >> 16) & 0xff) / 255f, ((value >> 8) & 0xff) / 255f, (value & 0xff) / 255f);
        }
    }
}
