/*
 * Leaderboard window: opening hands the global rank list to its mediator and fills a separate
 * panel with the local user's rank, score, name and head id. Each row added through OnValueAdd is
 * a clone of a template parented under Content.
 */
using System.Collections.Generic;
using BlackHole;
using welvabex;
using UnityEngine;
using UnityEngine.UI;

public class ListNewView : UIWindowBase
{
	public GameObject RankItemTemplate;
	public Transform Content;
	public Button allclose_Button;
	public GameObject MyRankInfo;
	public SetRankInfo SelfSetRankInfo;
	ListNewViewMediator m_ListNewViewMediator;
	/// <summary>
	/// Rows created by OnValueAdd; they are destroyed only by the close button, not by OnClose.
	/// </summary>
	public List<GameObject> GoList=new List<GameObject> ();

	public override void OnInit()
	{

		m_ListNewViewMediator = new ListNewViewMediator(typeof(ListNewViewMediator).Name, this);


		RankItemTemplate = transform.Find("ScrollView/Viewport/case").gameObject;
		Content = transform.Find("ScrollView/Viewport/Content").transform;
		allclose_Button = transform.Find("allclose_Button").GetComponent<Button>();
		MyRankInfo = transform.Find("mine-case").gameObject;
		SelfSetRankInfo = MyRankInfo.GetComponent<SetRankInfo>();
	}


	public override void OnOpen()
	{
			
		allclose_Button.onClick.AddListener(CloseBtnEvent);
		List<GameRankUserInfo> rankList = BlackHole.Global.GameRank.GetRankInfo();
		m_ListNewViewMediator.SetRankValue(rankList);

		// The own-rank entry is assembled from separate GameRank calls instead of being taken from
		// the list.
		GameRankUserInfo gameRankUserInfo = new GameRankUserInfo();
		gameRankUserInfo.rank_id = BlackHole.Global.GameRank.GetSelfRankId();
		GameUserInfo info= BlackHole.Global.GameRank.GetSelfInfo();
		gameRankUserInfo.score = BlackHole.Global.GameRank.getSelfRankScore();
		gameRankUserInfo.user_name = info.user_name;
		gameRankUserInfo.head_id = info.head_id;
		SelfSetRankInfo.SetInfo(gameRankUserInfo);
	}

	private void CloseBtnEvent()
		{
		
		// The mediator handles the close first, then the rows are destroyed and the list emptied,
		// so the next open starts with no rows.
		m_ListNewViewMediator.CloseBtnEvent();

		for (int i=0;i< GoList.Count;i++)
		{
             Destroy(GoList[i]);
		}
		GoList.Clear();
		}
	public override void OnClose()
	{
		allclose_Button.onClick.RemoveAllListeners();
	}


	public void OnValueAdd(GameRankUserInfo gameRankUserInfo)
	{

		GameObject go = Instantiate(RankItemTemplate);
		go.SetActive(true);
		go.GetComponent<SetRankInfo>().SetInfo(gameRankUserInfo);
		go.transform.SetParent(Content);
		go.transform.localScale = Vector3.one;
		GoList.Add(go);
	}

}
