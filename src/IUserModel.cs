/*
 * User model contract, bound as a singleton; userId is read-only here and is what the friend
 * requests send as "userid".
 */
using strange.extensions.dispatcher.eventdispatcher.api;

public interface IUserModel
{
	IEventDispatcher dispatcher { get; set; }
	string userId { get; }
	UserInfoVO curUserInfo { get; set; }
	string loginBy { get; set; }
	void BindQQ(UserInfoVO vo);
	void ModifyNickName(string nickname);
	void PhoneLogin(string phone, string password);
	void QQLogin(UserInfoVO vo);
	void RegUserInfo(UserInfoVO vo);
}
