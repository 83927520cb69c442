/*
 * Fills one end-of-game result row with rank, name, score and added score, looking up its four
 * Text children by name the first time it is used.
 */
using UnityEngine;
using UnityEngine.UI;
public class SetGridInfo:MonoBehaviour
{
    public Text Rank;
    public Text Name;
    public Text Score;
    public Text AddScore;
    
    bool init=false;
    void Init()
    {
        if (init)
        {
            return;
        }
        Rank = transform.Find("Rank").GetComponent<Text>();
        Name = transform.Find("Name").GetComponent<Text>();
        Score = transform.Find("Score").GetComponent<Text>();
        AddScore = transform.Find("OtherScore").GetComponent<Text>();
        init = true;
    }
	public void SetInfo(PlayerRankData playerRankData)
	{
        Init();
        // Concatenating string.Empty turns each value into text, and a null reference value shows
        // as an empty string.
        Rank.text = playerRankData.rankID + string.Empty;
        Name.text = playerRankData.playerName + string.Empty;
        Score.text = playerRankData.levelScore + string.Empty;
        AddScore.text = playerRankData.levelAdd + string.Empty; 
    }
}
