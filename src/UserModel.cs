/*
 * Keeps the signed-in user's state and talks to the server for login, registration and profile
 * changes. Each public method builds a dictionary of form fields and passes it to Common.call.Post
 * together with a private callback. The callback parses the JSON reply, treats a "msg" value of 1
 * as success, and otherwise dispatches DATA_ERROR with the text from ErrorMsg.GetUserError.
 * Nickname and QQ changes stage a cloned copy in _newUserInfoVO and make it current only after a
 * successful reply. Login and registration replies go through OnLoginSucc, which rebuilds the
 * current user, stores its id and refills the shared skinModel.
 */
using UnityEngine;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using System.Collections.Generic;

public class UserModel : IUserModel
{

    /// <summary>
    /// Set only by OnLoginSucc from the parsed user info, so it is null until a login or
    /// registration reply succeeds, and the modify methods put that null into their id field.
    /// </summary>
    private string _userId;
    private UserInfoVO _curUserInfoVO;
    /// <summary>
    /// Set to "Phone" or "QQ" only after the matching login reply succeeds; registration leaves it
    /// as it was.
    /// </summary>
    private string _loginBy;

    // for update
    private UserInfoVO _newUserInfoVO;

    /// <summary>
    /// Outcomes are reported only through events on this dispatcher, never by return values, so
    /// callers must listen for the event names used below.
    /// </summary>
    [Inject]
    public IEventDispatcher dispatcher { get; set; }

    /// <summary>
    /// Written by OnLoginSucc, so every successful login or registration replaces the skin state
    /// held by this model.
    /// </summary>
    [Inject]
    public ISkinModel skinModel { get; set; }

    /// <summary>
    /// Read-only from outside; only a successful login or registration reply changes it.
    /// </summary>
    public string userId
    {
        get { return _userId; }
    }

    public UserInfoVO curUserInfo
    {
        get { return _curUserInfoVO; }
        set { _curUserInfoVO = value; }
    }

    public string loginBy
    {
        get { return _loginBy; }
        set { _loginBy = value; }
    }

    /**
     * 修改手机号
     */
    public void ModifyPhone(string phone)
    {
        Debug.Log("UserModel -> ModifyPhone");

        /**
         * 传入名称和值（php存在通用数组$_POST里）
         */
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("id", _userId);
        param.Add("phone", phone);
        // The reply arrives later in OnModifyPhoneSucc; nothing is staged here, so curUserInfo
        // keeps its old values even when the server accepts the new number.
        Common.call.Post("user/modifyPhone", param, OnModifyPhoneSucc);
    }

    /**
     *修改手机号成功返回
     */
    private void OnModifyPhoneSucc(string result)
    {
        Debug.Log("UserModel -> OnModifyPhoneSucc");

        /**
         * JSON Data
         */
        var jd = LitJson.JsonMapper.ToObject(result);
        // The cast expects "msg" to be a JSON integer, where 1 means success and any other value
        // is an error code; for example msg 2 sends DATA_ERROR with ErrorMsg.GetUserError(2) and
        // no success event.
        var msg = (int)jd["msg"];

        /**
         * 修改失败则抛出響應錯誤事件(message=错误代码)
         */
        if (msg != 1)
        {
            dispatcher.Dispatch("DATA_ERROR", ErrorMsg.GetUserError(msg));
            return;
        }
        else
        {
            dispatcher.Dispatch("USER_PHONE_MODIFY_SUCC");
        }

        // Reached only on success, because the error branch returns first.
        Debug.Log("OnModifyPhoneSucc:result" + result);
    }

    /**
     *绑定QQ
     */
    public void BindQQ(UserInfoVO vo)
    {
        Debug.Log("UserModel -> BindQQ");

        /**
         * 传入名称和值（php存在通用数组$_POST里）
         */
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("id", _userId);
        param.Add("token", vo.token);
        param.Add("openid", vo.openId);
        param.Add("expirationDate", vo.expirationDate);
        param.Add("deviceid", vo.deviceid);

        // Set New
        _newUserInfoVO = _curUserInfoVO.Clone();
        _newUserInfoVO.token = vo.token;
        _newUserInfoVO.openId = vo.openId;
        _newUserInfoVO.expirationDate = vo.expirationDate;
        _newUserInfoVO.deviceid = vo.deviceid;

        Common.call.Post("user/modifyQQ", param, OnBindQQSucc);
    }

    /**
     *绑定QQ成功返回
     */
    private void OnBindQQSucc(string result)
    {
        Debug.Log("UserModel -> OnBindQQSucc");

        /**
         * JSON Data
         */
        var jd = LitJson.JsonMapper.ToObject(result);
        var msg = (int)jd["msg"];

        /**
         * 修改失败则抛出響應錯誤事件(message=错误代码)
         */
        if (msg != 1)
        {
            dispatcher.Dispatch("DATA_ERROR", ErrorMsg.GetUserError(msg));
            return;
        }
        else
        {
            // Takes whatever copy _newUserInfoVO holds now, and that field is shared with the
            // nickname change and the logins, so the most recently staged copy wins.
            _curUserInfoVO = _newUserInfoVO;
            dispatcher.Dispatch("USER_QQ_BIND_SUCC");
        }

        Debug.Log("OnBindQQSucc:result" + result);
    }

    /**
     * 手机登录
     */
    public void PhoneLogin(string phone,string password)
    {
        Debug.Log("UserModel -> PhoneLogin");

        /**
         * 传入名称和值（php存在通用数组$_POST里）
         */
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("phone", phone);
        param.Add("password", password);
        // No id is sent, because the user id is known only after OnLoginSucc parses the reply.
        Common.call.Post("init/PhoneLogin", param, OnPhoneLoginSucc);
    }

    /**
     * 手机登录成功返回
     */
    private void OnPhoneLoginSucc(string result)
    {
        Debug.Log("UserModel -> OnPhoneLoginSucc");

        // OnLoginSucc checks msg and dispatches the error itself, so a false result only stops
        // here, leaving loginBy unset and sending no login event.
        if (!OnLoginSucc(result))
        {
            return;
        }
        _loginBy = "Phone";
        dispatcher.Dispatch("USER_PHONE_LOGIN_SUCC");

        Debug.Log("OnPhoneLoginSucc:result" + result);
    }

    /**
     * QQ登录
     */
    public void QQLogin(UserInfoVO vo)
    {
        Debug.Log("UserModel -> QQLogin");

        // 传入名称和值（php存在通用数组$_POST里）
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("token", vo.token);
        param.Add("openid", vo.openId);
        param.Add("expirationDate", vo.expirationDate);
        param.Add("deviceid", vo.deviceid);

        _newUserInfoVO = vo;
        Common.call.Post("init/QQLogin", param, OnQQLoginSucc);
        Debug.Log("UserModel -> QQLogin");
    }

    /**
     * QQ登录成功返回
     */
    private void OnQQLoginSucc(string result)
    {
        Debug.Log("UserModel -> OnQQLoginSucc");

        /**
         * JSON Data
         */
        var jd = LitJson.JsonMapper.ToObject(result);
        var msg = (int)jd["msg"];

        /**
         * 修改失败则抛出響應錯誤事件(message=错误代码)
         */
        if (msg != 1)
        {
            dispatcher.Dispatch("DATA_ERROR", ErrorMsg.GetUserError(msg));
            return;
        }
        else
        { 
            // msg was already checked above, so OnLoginSucc parses the same text again and returns
            // true; its result is not needed here.
            OnLoginSucc(result);
            _loginBy = "QQ";
            dispatcher.Dispatch("USER_QQ_LOGIN_SUCC");
        }

        Debug.Log("OnQQLoginSucc:result" + result);
    }

    private bool OnLoginSucc(string result)
    {
        Debug.Log(result);

        /**
         * JSON Data
         */
        var jd = LitJson.JsonMapper.ToObject(result);
        var msg = (int)jd["msg"];

        /**
         * 登录失败则抛出響應錯誤事件(message=错误代码)
         */
        if (msg != 1)
        {
            dispatcher.Dispatch("DATA_ERROR", ErrorMsg.GetUserError(msg));
            return false;
        }
        else
        { 
            // A new object replaces the previous user entirely instead of updating it, and its id
            // is copied out so that later profile calls can send it.
            _curUserInfoVO = new UserInfoVO();
            _curUserInfoVO.parse(jd["userinfo"]);

            _userId = _curUserInfoVO.id;

            // Cur Skin Info
            if (jd["skininfo"].ToString() != string.Empty)
            {
                if (skinModel.curSkinInfoVO == null)
                {
                    skinModel.curSkinInfoVO = new SkinInfoVO();
                }
                skinModel.curSkinInfoVO.parse(jd["skininfo"]);
            }
            else
            {
                skinModel.curSkinInfoVO = null;
            }

            // Skin List
            if (jd["skinlist"].ToString() != string.Empty)
            {
                // Reached only when skinlist is non-empty; an empty skinlist leaves the previous
                // list unchanged because neither branch touches it.
                if (skinModel.skinList == null)
                {
                    skinModel.skinList = new List<SkinListVO>();
                }


                SkinListVO voTemp = new SkinListVO();
                // The list is cleared and then refilled in reply order, so a skinlist with three
                // entries leaves exactly three new SkinListVO objects at indexes 0 to 2.
                var len = jd["skinlist"].Count;
                skinModel.skinList.Clear();
                for (var i = 0; i < len; i++)
                {
                    voTemp = new SkinListVO();
                    voTemp.parse(jd["skinlist"][i]);
                    skinModel.skinList.Add(voTemp);
                }

            }
        }
        // True only when msg is 1; OnPhoneLoginSucc relies on this to decide whether to set
        // loginBy and send its success event.
        return true;
    }

    /**
     *修改昵称
     */
    public void ModifyNickName(string nickname)
    {
        Debug.Log("UserModel -> modifyNickName");

        /**
         * 传入名称和值（php存在通用数组$_POST里）
         */
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("id", _userId);
        param.Add("nickname", nickname);

        // Set New
        _newUserInfoVO = _curUserInfoVO.Clone();
        _newUserInfoVO.nickname = nickname;

        Common.call.Post("user/modifyNickName", param, OnModifyNickNameSucc);
    }

    /**
     * 修改昵称成功返回
     */
    private void OnModifyNickNameSucc(string result)
    {
        Debug.Log("UserModel -> OnModifyNickNameSucc");

        /**
         * JSON Data
         */
        var jd = LitJson.JsonMapper.ToObject(result);
        var msg = (int)jd["msg"];

        /**
         * 修改失败则抛出響應錯誤事件(message=错误代码)
         */
        if (msg != 1)
        {
            dispatcher.Dispatch("DATA_ERROR", ErrorMsg.GetUserError(msg));
            return;
        }
        else
        {
            // Makes the staged clone current only after the server reports msg 1.
            _curUserInfoVO = _newUserInfoVO;
            dispatcher.Dispatch("USER_NICKNAME_MODIFY_SUCC");
        }

        Debug.Log("OnModifyNickNameSucc:result" + result);
    }

    /**
     *注册账户
     */
    public void RegUserInfo(UserInfoVO vo)
    {
        Debug.Log("UserModel -> RegUserInfo");

        /**
         * 传入名称和值（php存在通用数组$_POST里）
         */
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("nickname", vo.nickname);
        param.Add("password", vo.password);
        param.Add("qq", vo.qq);
        param.Add("phone", vo.phone);
        param.Add("deviceid", vo.deviceid);

        _newUserInfoVO = vo;
        Common.call.Post("user/regUserInfo", param, OnRegUserInfoSucc);
    }

    /**
     * 注册账户成功返回
     */
    private void OnRegUserInfoSucc(string result)
    {
        Debug.Log("UserModel -> OnRegUserInfoSucc");

        /**
         * JSON Data
         */
        var jd = LitJson.JsonMapper.ToObject(result);
        var msg = (int)jd["msg"];

        /**
         * 修改失败则抛出響應錯誤事件(message=错误代码)
         */
        if (msg != 1)
        {
            dispatcher.Dispatch("DATA_ERROR", ErrorMsg.GetUserError(msg));
            return;
        }
        else
        {
            // OnLoginSucc reads userinfo, skininfo and skinlist from this reply, so a successful
            // registration also sets the current user, userId and skin state; loginBy is left
            // unchanged.
            OnLoginSucc(result);
            dispatcher.Dispatch("USER_REG_SUCC");
        }

        Debug.Log("OnRegUserInfoSucc:result" + result);
    }
}
