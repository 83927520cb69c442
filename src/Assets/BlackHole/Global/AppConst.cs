/*
 * Constants shared by the game: rank server identifiers, the record that stores the current skin,
 * the joystick's object name, scene names and Resources folder prefixes. Each load path ends in a
 * slash, so a resource name can be appended directly.
 */
namespace BlackHole.Global
{
    public static class AppConst
    {
        // The rank server's game mode and board, and the goods ID that stores the current skin.
        public const string mode_id = "1";
        public const string rank_mode = "all";
        public const string currentSkinRecordID = "1000";
        public const string defaultSkinID = "2001";

        /// <summary>
        /// ETCInput finds joysticks by their object's name, so this must match the joystick object
        /// in the scene; the host's "move" command drives it by this name.
        /// </summary>
        public const string joyStickName = "Joystick";

        /// <summary>
        /// The host loads this scene first, and the back key is handled there.
        /// </summary>
        public const string loaderSceneName = "Loader";
        public const string singleSceneName = "Single";
        public const string classicSceneName = "Classic";
        public const string battleSceneName = "Battle";

        public const string UIPrefabLoadPath = "UIPrefab/";
        public const string blackHolePrefabLoadPath = "Prefabs/BlackHoles/";
        public const string blackHoleAnimPrefabLoadPath = "Prefabs/BlackHoleAnims/";
        public const string scenePrefabLoadPath = "Prefabs/Scene/";
        public const string audioPrefabLoadPath = "Prefabs/Audio/";
        public const string playerSpriteLoadPath = "Sprites/Player/";
        public const string spriteLoadPath = "Sprites/";
        public const string audiosLoadPath = "Audio/";
        public const string materialLoadPath = "Materials/";
    }

    public static class Var
    {
        // Goods IDs of the rank server.
        public enum ItemTypeId
        {
            Gold = 8001
        }
    }
}
