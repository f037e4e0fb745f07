/*
 * Phone login form: the phone must be exactly 11 digits before SUBMIT is dispatched, and the
 * password is passed through unchecked.
 */
using UnityEngine;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class PhoneLoginPanelView : EventView
{
    public const string INIT = "INIT";
    public const string SUBMIT = "SUBMIT";

    public UIInput phone;
    public UIInput pwd;
    public GameObject sub_btn;
    public GameObject back_btn;

    /// <summary>
    /// Declared here, this hides the inherited dispatcher for any code typed as
    /// PhoneLoginPanelView, including its mediator, so both sides use this injected instance.
    /// </summary>
    [Inject]
    public IEventDispatcher dispatcher { get; set; }


    internal void init()
    {
        UIEventListener.Get(sub_btn).onClick += onSubBtnClick;
        UIEventListener.Get(back_btn).onClick += onBackBtnClick;
    }

    private void onBackBtnClick(GameObject go)
    {
        Common.ui.navigationBack();
    }

    private void onSubBtnClick(GameObject go)
    {

        // Input such as "12345" fails; an alert is shown and focus returns to the phone field.
        if (phone.value == string.Empty || !System.Text.RegularExpressions.Regex.IsMatch(phone.value, "^\\d{11}$"))
        {
            Common.plugin.ShowAlertMsg("您的手机号输入有误", "我知道了");
            phone.isSelected = true;
            return;
        }
        dispatcher.Dispatch(SUBMIT);
    }
}
