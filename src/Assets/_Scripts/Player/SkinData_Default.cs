/*
 * Serializable pair of a sprite and a colour for the default skin, editable in Unity's inspector.
 */
using System;
using UnityEngine;

namespace BlackHole.Player
{
    [Serializable]
    public class SkinData_Default
    {
        public Sprite skinSprite;
        public Color skinColor;
    }
}
