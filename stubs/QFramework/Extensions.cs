// Stand-in for QFramework's fluent extensions (not its code): only those the game calls.
using UnityEngine;

namespace QFramework
{
    public static class QFrameworkExtensions
    {
        public static int ToInt(this string self, int defaultValue = 0)
        {
            int value;
            return int.TryParse(self, out value) ? value : defaultValue;
        }

        public static float ToFloat(this string self, float defaultValue = 0)
        {
            float value;
            return float.TryParse(self, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static GameObject Name(this GameObject self, string name)
        {
            self.name = name;
            return self;
        }

        public static Transform LocalScale(this Transform self, Vector3 scale)
        {
            self.localScale = scale;
            return self;
        }

        public static Transform LocalScale(this Transform self, float xyz)
        {
            self.localScale = new Vector3(xyz, xyz, xyz);
            return self;
        }

        public static Transform LocalScaleY(this Transform self, float y)
        {
            Vector3 scale = self.localScale;
            scale.y = y;
            self.localScale = scale;
            return self;
        }

        public static Transform LocalRotation(this Transform self, Quaternion rotation)
        {
            self.localRotation = rotation;
            return self;
        }
    }
}
