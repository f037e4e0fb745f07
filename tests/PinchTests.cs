/*
 * Tests the pinch panel. Tapping tabs and items changes the avatar's parts and colours, switching
 * gender keeps the chosen hair colour, a drag rotates the avatar, and choosing a head ornament
 * removes a hat. Saving a new user's avatar first adds a skin, and later saves modify it by id. A
 * fresh login reloads both colour changes from the server.
 */
using System.Linq;
using Xunit;

public class PinchTests
{
	[Fact]
	public void EditingChangesTheAvatarsParts()
	{
		using Session s = new Session();
		s.SeedUser("13800000001", withSkin: false);
		string output = s.Run(Session.LogIn.Concat(new[] {
			"click tab_nan", "wait 0.1", "click tab_1", "click ElementDetailItem", "click tab_2", "wait 0.1", "screen elementDetailTable", "click toufa_color_3", "click tab_7", "wait 0.1", "click yanjing_color_2", "screen Main",
			"click tab_nv", "wait 0.1", "screen Main", "drag 100 600 300 600",
			"click tab_13", "wait 0.1", "click ElementDetailItem#3", "screen Main", "click ElementDetailItem#1", "screen Main" }).ToArray());
		// screens[0] holds the colour swatch table, screens[1] the scene after the boy-tab edits,
		// and screens[2] the girl tab and the drag. screens[3] and screens[4] follow tab 13's
		// third and first items.
		string[] screens = output.Split("> screen Main");
		Assert.Contains("toufa_color_3/img sprite=-/ color=e0c068", screens[0]);
		Assert.DoesNotContain("Avatar/toufa_nan", screens[1]);
		Assert.Contains("Avatar/yanjing sprite=-/yanjing_color_2", screens[1]);
		// The hair colour chosen on the boy tab carries over when switching to the girl.
		Assert.Contains("Avatar/toufa_nv sprite=-/toufa_color_3", screens[2]);
		Assert.Contains("Avatar/toufa_nv/toufa_nv_1", screens[2]);
		Assert.Contains("Avatar -> rotate to", screens[2]);
		// tab 13: none, two head ornaments, then the hats; a head ornament takes the hat off
		Assert.Contains("Avatar/maozi/maozi_1", screens[3]);
		Assert.Contains("Avatar/toushi/toushi_1", screens[4]);
		Assert.DoesNotContain("Avatar/maozi", screens[4]);
	}

	[Fact]
	public void SaveAddsANewSkinThenSavesItByItsId()
	{
		using Session s = new Session();
		s.SeedUser("13800000001", withSkin: false);
		string output = s.Run(Session.LogIn.Concat(new[] { "click tab_2", "wait 0.1", "click toufa_color_3", "click saveBtn", "wait 1.5", "screen",
			"click pinchBtn", "wait 1", "click tab_4", "wait 0.1", "click shenti_color_2", "click saveBtn", "wait 1.5" }).ToArray());
		Assert.Contains("uiLayer/MainPanel", output);
		// The first save has no skin id yet, so it adds one; the second save then modifies that
		// skin by id.
		Assert.True(output.IndexOf("OnAddSkinInfoSucc") < output.IndexOf("OnModifySkinInfoByIdSucc"));
		// Both saves upload the face image, so the success line appears exactly twice.
		Assert.Equal(2, output.Split("OnSaveFaceImageSucc:result{\"msg\":1}").Length - 1);
		// A new run logs in again and must load both colour edits from the saved skin.
		string again = s.Run(Session.LogIn.Append("screen Main").ToArray());
		Assert.Contains("Avatar/toufa_nv sprite=-/toufa_color_3", again);
		Assert.Contains("Avatar/shenti_nv sprite=-/shenti_color_2", again);
	}
}
