/*
 * Mediator for the ranking list window: it keeps the ListNewView cast from its view component,
 * hands each rank entry to that view in list order, and closes the window while playing the button
 * sound.
 */
using System.Collections.Generic;
using BlackHole.Managers;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using welvabex;

public class ListNewViewMediator : Mediator
{
    public ListNewView m_ListNewView;

    public ListNewViewMediator(string mediatorName, object viewComponent = null)
        : base(mediatorName, viewComponent)
    {
        m_ListNewView = (ListNewView)viewComponent;
    }

    /// <summary>
    /// 设置排行榜信息
    /// </summary>
    /// <param name="rankList"></param>
    public void SetRankValue(List<GameRankUserInfo> rankList)
    {
        // A null list is ignored. An empty list also adds nothing, because the loop never runs.
        if (rankList == null)
        {
            return;
        }
        for (int i = 0; i < rankList.Count; i++)
        {
            m_ListNewView.OnValueAdd(rankList[i]);
        }
    }

    /// <summary>
    /// 关闭按钮
    /// </summary>
    public void CloseBtnEvent()
    {
        UIManager.Instance.CloseUIWindow<ListNewView>();
        SoundManager.Instance.PlayButton();
    }
}
