/*
 * Holds the nickname form. init hooks the back and submit buttons, and a submit raises SUBMIT on
 * the injected dispatcher, which the mediator turns into the model call.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using Debug = UnityEngine.Debug;

public class ModifyNameView : View
{
	public const string SUBMIT = "SUBMIT";
	public GameObject backBtn;
	public GameObject submitBtn;
	public UILabel txtNickName;

	[Inject]
	public IEventDispatcher dispatcher { get; set; }

	internal void init()
	{
		UIEventListener.Get(backBtn).onClick += this.onBackBtnClick;
		UIEventListener.Get(submitBtn).onClick += this.onSubmitBtnClick;
	}

	private void onBackBtnClick(GameObject go)
	{
		Common.ui.navigationBack();
	}

	private void onSubmitBtnClick(GameObject go)
	{
		var name = txtNickName.text;
		// Nothing is dispatched while the label's text still equals this fixed literal.
		if (name != "请输入您的昵称")
		{
			dispatcher.Dispatch(SUBMIT);
		}
	}
}
