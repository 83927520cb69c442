/*
 * Help window whose only control is a close button, wired on open and unwired on close.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class HelpNewView : UIWindowBase
{
	public Button allclose_Button;
	
	public override void OnInit()
	{
		allclose_Button = transform.Find("allclose_Button").GetComponent<Button>();
		
	}

	public override void OnOpen()
	{
			
		allclose_Button.onClick.AddListener(CloseBtnEvent);



	}

	
	public override void OnClose()
	{
		allclose_Button.onClick.RemoveAllListeners();
		
		
	}



	private void CloseBtnEvent()
	{
		// Closes itself by the window name string rather than by generic type.
		UIManager.Instance.CloseUIWindow("HelpNewView");
	}

}
