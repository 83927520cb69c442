/*
 * Shows one in-game leaderboard slot: a name, a score, and the rank number written into the Text
 * on the child named "first".
 */
using UnityEngine;
using UnityEngine.UI;
public class SetTimeInfo:MonoBehaviour
{
	public Text Name;
	public Text Cord;
	public GameObject one;
	public bool init = false;
	public void Init()
	{
		if (init)
		{
			return;
		}
		Name = transform.Find("name").GetComponent<Text>();
		Cord = transform.Find("cord").GetComponent<Text>();

		one = transform.Find("first").gameObject;


	}
	public void SetInfo(PlayerRankData playerRankInfo)
	{
		Init();
		Name.text = playerRankInfo.playerName;
		// levelScore is assigned to the text directly, while rankID is turned into text by
		// concatenation.
		Cord.text = playerRankInfo.levelScore;
		one.GetComponent<Text>().text = playerRankInfo.rankID + string.Empty;

	}

	public void SetMyInfo(PlayerRankData playerRankInfo)
	{
		Init();
		Name.text = playerRankInfo.playerName;
		Cord.text = playerRankInfo.levelScore;
		one.GetComponent<Text>().text = playerRankInfo.rankID + string.Empty;

	}
}
