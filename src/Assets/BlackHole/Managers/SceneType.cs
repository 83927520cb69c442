/*
 * Game modes, and parameterless callbacks for scene loading and returning.
 */
namespace BlackHole.Managers
{
    public enum SceneType
    {
        Single,
        Classic,
        Battle
    }

    public delegate void SceneLoadedCallBack();

    public delegate void BackToMainCallBack();
}
