// Rows of the data tables in Resources/Json/<class name>.json, keyed by their ID.
public class Skins_BlackHole
{
    /// <summary>
    /// Field names must match the JSON properties. Newtonsoft.Json binds them by name, ignoring
    /// case, and leaves missing ones at their default.
    /// </summary>
    public string ID;
    public string FileName_BlackHole;
    public string FileName_UI;
    public string UIName;
    public int IsUnlocked;
    public int[] UnlockConds1;
    public string[] UnlockCondValues1;
    public int UnlockCond_StoreComment;
    public string UnlockCond_Text;
}

public class PlayerHole
{
    public string Level;
    public int RequiredScore;
    public float Radius;
    public float Speed;
    public float CamDistanceScale;
    public int Score;
}

/// <summary>
/// The row type that ObjBase.GetObjectData returns, as read by FindEat.
/// </summary>
public class Props
{
    public int Score;
    /// <summary>
    /// An AI hole targets the prop only when its level is strictly higher than this.
    /// </summary>
    public int ConsumeLevel;
}

public class Props_CharacterState
{
    public int IdleAnimType;
}

public class DynamicCar
{
    public string[] CarID;
    public string DespawnPoint;
    public int InitialTime;
    public int RefreshTime;
    public float Speed;
}

public class PlayerAutoNames
{
}

public class Scene_Single
{
    public string[] Prefabs;
}

public class Scene_Classical
{
    public string[] Prefabs;
}

public class Scene_Survival
{
    public string[] Prefabs;
}

public class GameSettlement_Classical
{
    public int Integral;
}

public class GameSettlement_Survival
{
    public int Integral;
}
