/*
 * Tests the friend list and adding contacts. The list shows the star friends with heads, filters
 * by search and folds a group. A contact list is fed in as the phone's answer, and tapping a
 * contact's edit button judges him. A contact who is already a user joins the list directly. A new
 * contact opens the pinch panel, and his saved avatar can be reloaded and edited later.
 */
using System.Linq;
using Xunit;

public class FriendTests
{
	/// <summary>
	/// Contacts are "name:phone" pairs joined by commas. The first screen shows the add panel, and
	/// the edit tap on the first item judges that contact before the second screen.
	/// </summary>
	static string[] AddContacts(string contacts)
	{
		return Session.LogIn.Concat(new[] { "click MainPanel/friendBtn", "wait 1", "click FriendListPanel/addFriendBtn", "wait 0.5",
			"send Main GetContactsSucc " + contacts, "wait 0.5", "screen", "click FriendItem/edit_btn", "wait 1", "screen" }).ToArray();
	}

	[Fact]
	public void ListShowsStarsWithHeadsSearchesAndFolds()
	{
		using Session s = new Session();
		s.SeedUser("13800000001");
		string[] screens = s.Run(Session.LogIn.Concat(new[] { "click MainPanel/friendBtn", "wait 1", "screen",
			"type FriendListPanel/searchInput 阿喵", "wait 0.5", "screen", "click FriendItemGroup/title", "wait 0.5", "screen" }).ToArray()).Split("> screen");

		Assert.Contains("FriendItemGroup/titleNameTf label=\"明星好友:\"", screens[1]);
		Assert.Contains("FriendItemGroup/numTf label=\"2人\"", screens[1]);
		Assert.Contains("FriendItem/txtName label=\"萌星阿喵\"", screens[1]);
		Assert.Contains("FriendItem/txtName label=\"萌星阿汪\"", screens[1]);
		// Every friend row is expected to carry a face texture, here 4x4 for the stars.
		Assert.Contains("FriendItem/face texture=4x4", screens[1]);
		Assert.Contains("萌星阿喵", screens[2]);
		Assert.DoesNotContain("萌星阿汪", screens[2]);
		Assert.Contains("FriendItemGroup/table", screens[2]);
		Assert.DoesNotContain("FriendItemGroup/table", screens[3]);
	}

	[Fact]
	public void JudgingAContactWhoIsAUserOpensTheListWithHim()
	{
		using Session s = new Session();
		// Only the first contact's phone is seeded as a user, so judging him lists him under phone
		// friends and the second contact never appears.
		s.SeedUser("13900000001");
		s.SeedUser("13800000001");
		string output = s.Run(AddContacts("张三:13900000001,李四:13900000002"));
		string[] screens = output.Split("> screen");

		Assert.Contains("native: _GetContacts", output);
		Assert.Contains("FriendAddPanel/ScrollView/friendTable/FriendItem/txtName label=\"张三\"", screens[1]);
		Assert.Contains("FriendAddPanel/ScrollView/friendTable/FriendItem/txtName label=\"李四\"", screens[1]);
		Assert.Contains("FriendItemGroup/titleNameTf label=\"手机好友:\"", screens[2]);
		Assert.Contains("FriendListPanel/scrollView/friendTable/FriendItem/txtName label=\"张三\"", screens[2]);
		Assert.DoesNotContain("李四", screens[2]);
	}

	[Fact]
	public void JudgingANewContactOpensPinchAndSavingAddsHimToTheListThenHisAvatarIsEditedAgain()
	{
		using Session s = new Session();
		s.SeedUser("13800000001");
		// The second contact is not a user, so judging him opens the pinch panel; tab 1 and its
		// second item pick the part before saving. screens[2] is the pinch panel and screens[3] is
		// the list after going back.
		string[] screens = s.Run(AddContacts("李四:13900000002").Concat(new[] { "click tab_1", "wait 0.1", "click ElementDetailItem#2",
			"click PinchPanel/saveBtn", "wait 2", "click FriendAddPanel/backBtn", "wait 1", "screen" }).ToArray()).Split("> screen");

		Assert.Contains("uiLayer/PinchPanel/tab_nv toggle=on", screens[2]);
		Assert.DoesNotContain("FriendListPanel", screens[2]);
		string list = screens[3].Substring(screens[3].IndexOf("手机好友"));
		// The trailing newline makes the match exact, so a 256x256 head is required rather than
		// any texture starting with that size.
		Assert.Contains("FriendItem/face texture=256x256\n", list);
		Assert.Contains("FriendItem/txtName label=\"李四\"", list);
		Assert.Contains("FriendItem/nieren_btn", list);

		// judged again, the saved girl is loaded, edited and saved; the list's pinch button loads the change
		screens = s.Run(AddContacts("李四:13900000002").Concat(new[] { "screen Main", "click tab_1", "wait 0.1", "click ElementDetailItem#1",
			"click PinchPanel/saveBtn", "wait 2", "click FriendAddPanel/backBtn", "wait 1", "click FriendItem/nieren_btn", "wait 1", "screen Main" }).ToArray()).Split("> screen");
		Assert.Contains("uiLayer/PinchPanel/tab_nv toggle=on", screens[2]);
		Assert.Contains("Avatar/toufa_nv/toufa_nv_3", screens[3]);
		Assert.Contains("Avatar/toufa_nv/toufa_nv_2", screens[4]);
	}
}
