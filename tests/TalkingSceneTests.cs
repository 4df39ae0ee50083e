using System.Linq;
using UnityEngine;
using Xunit;

public class TalkingSceneTests : GameTest {

	[Fact]
	public void TappingAMouthLoadsItsFramesInTheTalkingScene () {
		Speak(0);
		Program.Run("tap Sprite5");
		Assert.Equal(5, gv.selectedMouth);
		Program.Run("wait 0.1");
		Assert.Equal("talkingScene", Engine.scene);
		Assert.Equal(Enumerable.Range(1, 8).Select(i => "5/" + i), Enumerable.Range(1, 8).Select(i => GameObject.Find("1_" + i).GetComponent<SpriteRenderer>().sprite?.name));
	}
}
