/*
 * Skin picker window that builds one SkinSet cell per entry in ServerDataMgr.SkinData and marks
 * the cell whose skin ID equals CurrentSkinID as CurSkin. OnInit clones the hidden skinbackground
 * template under Skin once per entry. OnOpen refreshes those same cells with current data, and the
 * cells update CurSkin themselves when clicked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZallaVexFramework;
using BlackHole.Global;
using ZallaVexFramework.Base;

public class SkinNewView : UIWindowBase
{

    /// <summary>
    /// Cells kept in SkinData enumeration order; OnOpen reaches them by position.
    /// </summary>
    List<SkinSet> ListSkinSet = new List<SkinSet>();

    public GameObject skinbackground;

    public Button allclose_Button;

    public Transform Skin;

    public SkinSet CurSkin;


    public SkinNewViewMediator m_SkinNewViewMediator;

    public override void OnInit()
    {
        m_SkinNewViewMediator = new SkinNewViewMediator(nameof(SkinNewViewMediator));
        skinbackground = transform.Find("all-background/skinbackground").gameObject;
        allclose_Button = transform.Find("allclose_Button").GetComponent<Button>();
        Skin = transform.Find("all-background/Skin").transform;
        foreach (var item in m_SkinNewViewMediator.ServerDataMgr.SkinData)
        {
            GameObject temp = GameObject.Instantiate(skinbackground);
            temp.transform.SetParent(Skin);
            temp.transform.localPosition = Vector3.one;
            temp.SetActive(true);
            SkinSet tempSet = temp.GetComponent<SkinSet>();
            tempSet.SetValue(item.Value,this);
            if (item.Value.ID == m_SkinNewViewMediator.ServerDataMgr.CurrentSkinID)
            {
                CurSkin = tempSet;
                CurSkin.SetSelect();
            }

            ListSkinSet.Add(tempSet);



        }
    }

    public override void OnOpen()
    {
        allclose_Button.onClick.AddListener(CloseBtnEvent);
        // Pairs each SkinData entry with the cell built for it in OnInit by position, so SkinData
        // must hold the same entries in the same order; with more entries than cells the list
        // index goes out of range.
        int index = 0;
        foreach (var item in m_SkinNewViewMediator.ServerDataMgr.SkinData)
        {



            SkinSet tempSet = ListSkinSet[index];

            tempSet.SetValue(item.Value,this);
            if (item.Value.ID == m_SkinNewViewMediator.ServerDataMgr.CurrentSkinID)
            {
                CurSkin = tempSet;
                CurSkin.SetSelect();
            }

            index++;

        }
    }

    private void CloseBtnEvent()
    {
        m_SkinNewViewMediator.CloseBtnEvent();

    }
    public override void OnClose()
    {
        allclose_Button.onClick.RemoveAllListeners();

    }
}
