/*
 * One cell in the skin picker: SetValue binds it to a skin, shows the name, the lock and mask
 * images and the selection mark, and reveals the child named by the skin's UI file name. Clicking
 * an unlocked skin moves the selection mark from the view's CurSkin to this cell and stores the
 * skin ID in ServerDataMgr. Clicking a locked skin opens UnLockView with that skin's details.
 */
using UnityEngine;
using UnityEngine.UI;
using ZallaVexFramework;
using ZallaVexFramework.Log;
using BlackHole.Global;
using ZallaVexFramework.Base;

public class SkinSet : MonoBehaviour
{
    public Text Name;

    public Image Select;

    public Image Lock;
    public Image Mask;
    public Skins_BlackHole Skin;

    public Image felix;

    public Button m_Button;

    public SkinNewView m_skinView;

    public bool init;

    ServerDataMgr m_ServerDataMgr;


    public void SetValue(Skins_BlackHole skin,SkinNewView skinView)
    {
        // Component lookups, the view reference, Skin and the click listener are set on the first
        // call only, so repeat calls from OnOpen do not stack listeners; clicks keep acting on the
        // first skin passed.
        if (!init)
        {

            m_ServerDataMgr = GarvedexGameKernel.Get<ServerDataMgr>();
            m_skinView = skinView;

            Name = transform.Find("Name").GetComponent<Text>();
             Lock = transform.Find("lock").GetComponent<Image>();
             Select = transform.Find("choose").GetComponent<Image>();
             Mask = transform.Find("skinmask").GetComponent<Image>();
             Skin = skin;
             m_Button = transform.GetComponent<Button>();
            m_Button.onClick.AddListener(() =>
             {
                 if (Skin.IsUnlocked == 1)
                 {
                    this.Log(skin.UIName + " is unLock");
                     if (m_skinView.CurSkin != null)
                     {
                         m_skinView.CurSkin.SetUnSelect();
                         SetSelect();
                         m_skinView.CurSkin = this;
                         m_ServerDataMgr.CurrentSkinID = Skin.ID;
                     }
                     else
                     {

                         UIManager.Instance.OpenUIWindow<UnLockView>();
                         UnLockView.Instance.SetInfo(Skin);
                     }
                 }
                 else
                 {
                     UIManager.Instance.OpenUIWindow<UnLockView>();
                     UnLockView.Instance.SetInfo(Skin); 
                 }
             });
            init = true;
        }
        Name.text = skin.UIName;

        // For the lock and mask images only 0 counts as locked, while the click handler separately
        // requires exactly 1 to treat the skin as unlocked.
        if (skin.IsUnlocked == 0)
        {
            Lock.enabled = true;
            Mask.enabled = true;
        }
        else
        {
            Lock.enabled = false;
            Mask.enabled = false;
        }

        Select.enabled = false;
        if(m_ServerDataMgr.CurrentSkinID == skin.ID)
        {
            Select.enabled = true;
        }
        transform.Find(m_ServerDataMgr.SkinData[skin.ID].FileName_UI).gameObject.SetActive(true);
        
    }

    public void SetSelect()
    {
        Select.enabled = true;
    }

    public void SetUnSelect()
    {
        Select.enabled = false;
    }


}
