/// <summary>
/// One ranking row. The score and the score gain are stored as text.
/// </summary>
public class PlayerRankData
{
    public int rankID;
    public string playerName;
    public string levelScore;
    public string levelAdd;
    public int isSelf;
}
