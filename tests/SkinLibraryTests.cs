/*
 * Opening the skin library after a pinch-panel save shows one element for the user's skin, with
 * its name and head texture. Closing and opening again must show the same single element.
 */
using System.Linq;
using Xunit;

public class SkinLibraryTests
{
	[Fact]
	public void LibraryFillsAnElementPerSkinAndReopensWithoutDoubling()
	{
		using Session s = new Session();
		s.SeedUser("13800000001");
		// Saving in the pinch panel stores the head with the skin.
		string[] screens = s.Run(Session.LogIn.Concat(new[] { "click MainPanel/pinchBtn", "wait 1", "click PinchPanel/saveBtn", "wait 2",
			"click MainPanel/skinLibraryBtn", "wait 1", "screen", "click SkinLibraryPanel/backBtn", "wait 1",
			"click MainPanel/skinLibraryBtn", "wait 1", "screen" }).ToArray()).Split("> screen");

		// Index 0 is the output before the first screen. Both screens must be the same, which
		// means reopening adds no duplicate element and element1 stays an empty slot with no name.
		foreach (string screen in screens.Skip(1))
		{
			Assert.Contains("SkinLibraryPanel/element0 toggle=on", screen);
			Assert.Contains("SkinLibraryPanel/element0/nameTf label=\"用户0001 1\"", screen);
			Assert.Contains("SkinLibraryPanel/element0/texture texture=256x256", screen);
			Assert.Contains("SkinLibraryPanel/element1/texture texture=none", screen);
			Assert.DoesNotContain("element1/nameTf", screen);
		}
	}
}
