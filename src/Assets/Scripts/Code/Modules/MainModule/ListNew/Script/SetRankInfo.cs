/*
 * Fills one ranking row from a GameRankUserInfo. On first use it finds its child images and texts
 * by path and hides the medal images and rank text. It then shows a medal for ranks 1 to 3, the
 * rank number for other ranks, or a fixed not-ranked label for -1, followed by score, name and a
 * portrait chosen by head_id.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetRankInfo : MonoBehaviour
{
    /// <summary>
    /// Set once Init has run, so the child lookups by path happen only on the first SetInfo call.
    /// </summary>
    bool init = false;
    public UnityEngine.UI.Image first;
    public UnityEngine.UI.Image second;
    public UnityEngine.UI.Image third;
    public UnityEngine.UI.Text list;
    public UnityEngine.UI.Text cord;
    public UnityEngine.UI.Text Name;
    public UnityEngine.UI.Image Man;
    public UnityEngine.UI.Image Woman;
    void Init()
    {
        first = transform.Find("first").GetComponent<Image>();
        first.enabled = false;
        second = transform.Find("second").GetComponent<Image>();
        second.enabled = false;
        third = transform.Find("third").GetComponent<Image>();
        third.enabled = false;
        list = transform.Find("list").GetComponent<Text>();
        list.enabled = false;
        cord = transform.Find("cord").GetComponent<Text>();
        Name = transform.Find("name").GetComponent<Text>();
        Man = transform.Find("photo-case/photo-size/man").GetComponent<Image>();
        Woman = transform.Find("photo-case/photo-size/woman").GetComponent<Image>();
        init = true;
    }

    public void SetInfo(welvabex.GameRankUserInfo gameRankUserInfo)
    {
        if (!init)
        {
            Init();
        }
        // Example: rank_id 2 enables only the second medal image; rank_id 7 enables the list text
        // and shows "7"; rank_id -1 shows the not-ranked label instead of a number.
        if (gameRankUserInfo.rank_id == -1)
        {
            list.enabled = true;
            list.text = "未上榜";
        }
        else if (gameRankUserInfo.rank_id == 1)
        {
            first.enabled = true;
        }
        else if (gameRankUserInfo.rank_id == 2)
        {
            second.enabled = true;
        }
        else if (gameRankUserInfo.rank_id == 3)
        {
            third.enabled = true;
        }
        else
        {
            list.enabled = true;
            list.text = gameRankUserInfo.rank_id.ToString();
        }
        cord.text = gameRankUserInfo.score;
        Name.text = gameRankUserInfo.user_name;
        // head_id is trimmed and compared with "1", so " 1" also picks the man portrait. Any other
        // value, including an empty one, picks the woman portrait. This method only activates one
        // portrait and never deactivates the other.
        if (gameRankUserInfo.head_id.Trim() == "1")
        {
            Man.gameObject.SetActive(true);
        }
        else
        {
            Woman.gameObject.SetActive(true);
        }
    }
}
