/*
 * Opens the talking scene by tapping a mouth with a WAV microphone in place, then checks which
 * frames load, how the shown frame follows loudness, that loading ignores the microphone, and that
 * touch or back returns to mainScene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TalkingSceneTests : GameTest {

	[Fact]
	public void TappingAMouthLoadsItsFramesInTheTalkingScene () {
		Speak(0);
		Program.Run("tap Sprite5");
		Assert.Equal(5, gv.selectedMouth);
		// LoadLevel's scene loads only at a frame's end, so frames must pass first.
		Program.Run("wait 0.1");
		Assert.Equal("talkingScene", Engine.scene);
		Assert.Equal(Enumerable.Range(1, 8).Select(i => "5/" + i), Enumerable.Range(1, 8).Select(i => GameObject.Find("1_" + i).GetComponent<SpriteRenderer>().sprite?.name));
	}

	[Fact]
	public void MouthOpensWiderAsTheMicrophoneGetsLouder () {
		Speak(0.3f, 0.06f, 0);
		Program.Run("tap Sprite2");
		Program.Run("wait 3.5");
		var shown = Program.shown;
		// Each level lasts a second, so the search finds 8, then a later 3, then a later 1.
		int loud = shown.IndexOf("8"), middle = shown.IndexOf("3", loud + 1), silent = shown.IndexOf("1", middle + 1);
		Assert.True(loud >= 0 && middle > loud && silent > middle, string.Join(" ", shown));
	}

	[Fact]
	public void WhileLoadingTheMicrophoneIsIgnoredAndATouchDoesNotLeave () {
		Speak(0.3f);
		Program.Run("tap Sprite1");
		Program.Run("wait 0.1");
		gv.adInProgress = true;
		Program.Run("touch");
		Program.Run("wait 0.5");
		Assert.Equal("talkingScene", Engine.scene);
		Assert.All(Program.shown, frame => Assert.Equal("loading", frame));
	}

	[Theory]
	[InlineData("touch")]
	[InlineData("back")]
	public void LeavingGoesBackToTheCarouselAndCountsAnOpening (string command) {
		Speak(0);
		Program.Run("tap Sprite3");
		Program.Run("wait 0.1");
		Program.Run(command);
		Program.Run("wait 0.1");
		Assert.Equal("mainScene", Engine.scene);
		// One opening from launch, one from the return.
		Assert.Equal(2, gv.openingCount);
	}
}
