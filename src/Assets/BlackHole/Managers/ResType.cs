/*
 * Kinds of loadable resource, named like the load paths in AppConst.
 */
namespace BlackHole.Managers
{
    public enum ResType
    {
        UIPrefab,
        BlackHolePrefab,
        BlackHoleAnimPrefab,
        ScenePrefab,
        AudioPrefab,
        PlayerSprite,
        Sprite,
        Audio,
        Materials
    }
}
