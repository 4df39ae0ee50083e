/*
 * Handles a tap on one of the menu sprites: it records which mouth was chosen, marks a load in
 * progress and switches to the talking scene.
 */
using UnityEngine;

public class mainSelection : MonoBehaviour {

	void OnClick()
	{
		// The choice comes from the exact GameObject name, Sprite1 to Sprite16 giving 1 to 16. A
		// name that matches none of these leaves selectedMouth at its previous value.
		if(this.gameObject.name == "Sprite1")
		{
			Singleton<GV>.Instance.selectedMouth = 1;
		}
		else if(this.gameObject.name == "Sprite2")
		{
			Singleton<GV>.Instance.selectedMouth = 2;
		}
		else if(this.gameObject.name == "Sprite3")
		{
			Singleton<GV>.Instance.selectedMouth = 3;
		}
		else if(this.gameObject.name == "Sprite4")
		{
			Singleton<GV>.Instance.selectedMouth = 4;
		}
		else if(this.gameObject.name == "Sprite5")
		{
			Singleton<GV>.Instance.selectedMouth = 5;
		}
		else if(this.gameObject.name == "Sprite6")
		{
			Singleton<GV>.Instance.selectedMouth = 6;
		}
		else if(this.gameObject.name == "Sprite7")
		{
			Singleton<GV>.Instance.selectedMouth = 7;
		}
		else if(this.gameObject.name == "Sprite8")
		{
			Singleton<GV>.Instance.selectedMouth = 8;
		}
		else if(this.gameObject.name == "Sprite9")
		{
			Singleton<GV>.Instance.selectedMouth = 9;
		}
		else if(this.gameObject.name == "Sprite10")
		{
			Singleton<GV>.Instance.selectedMouth = 10;
		}
		else if(this.gameObject.name == "Sprite11")
		{
			Singleton<GV>.Instance.selectedMouth = 11;
		}
		else if(this.gameObject.name == "Sprite12")
		{
			Singleton<GV>.Instance.selectedMouth = 12;
		}
		else if(this.gameObject.name == "Sprite13")
		{
			Singleton<GV>.Instance.selectedMouth = 13;
		}
		else if(this.gameObject.name == "Sprite14")
		{
			Singleton<GV>.Instance.selectedMouth = 14;
		}
		else if(this.gameObject.name == "Sprite15")
		{
			Singleton<GV>.Instance.selectedMouth = 15;
		}
		else if(this.gameObject.name == "Sprite16")
		{
			Singleton<GV>.Instance.selectedMouth = 16;
		}
		Singleton<GV>.Instance.adInProgress = true;//so that mic input should be ignored as this is the action of a loading screen
		// The scene loads even when no name matched. adInProgress stays true until
		// micHandler.Start clears it after loading the mouth frames.
		Application.LoadLevel("talkingScene");
	
	}
	
}
