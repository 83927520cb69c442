/*
 * Contracts for a black hole's parts (moving, dying, reviving), each set up through InitComponent,
 * plus life states and owner kinds.
 */
using UnityEngine;

namespace BlackHole.Player
{
    public interface IComponent
    {
        void InitComponent(object obj);
    }

    public interface IHoleMoveCtrl : IComponent
    {
        void OnHoleMove(Vector2 dir);
    }

    public interface IHoleDeathCtrl : IComponent
    {
        void HoleDeath();
    }

    public interface IHoleReviveCtrl : IComponent
    {
        void Revive();
    }

    public enum BlackHoleState
    {
        Alive,
        Dead,
        Invincible
    }

    public enum BlackHoleType
    {
        Human,
        /// <summary>
        /// An alias of Human with the same value, so AI is 1.
        /// </summary>
        Player_Local = Human,
        AI
    }
}
