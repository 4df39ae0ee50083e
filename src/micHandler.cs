/*
 * Turns microphone loudness into one of eight mouth frames for the chosen mouth. Start opens a
 * looping recording and loads eight sprites from the Resources folder named by selectedMouth. Each
 * Update reads the newest 735 samples, averages loudness over the last four frames and enables one
 * SpriteRenderer through showRespectiveMouthOrSelection. While adInProgress is set the loading
 * sprite is shown instead, unless firstTime is set, in which case levels are always shown. A
 * finished touch or Escape returns to mainScene.
 */
using UnityEngine;

public class micHandler : MonoBehaviour {

	/// <summary>
	/// Null until Start, which takes the first entry of Microphone.devices. An empty device list
	/// makes that index throw.
	/// </summary>
	private string device;
	public AudioSource audiooo;
	private float[] data;
	private float[] sumArray;
	private int arrayInsertionPos;
	private int sumArraySize;
	
	public  SpriteRenderer  _1_1 ;
	public  SpriteRenderer _1_2 ;
	public  SpriteRenderer _1_3 ;
	public  SpriteRenderer _1_4 ;
	public  SpriteRenderer _1_5 ;
	public  SpriteRenderer _1_6 ;
	public  SpriteRenderer _1_7 ;
	public  SpriteRenderer _1_8 ;
	public  SpriteRenderer loading ;

	// Use this for initialization
	void Start () {
		// 735 samples is 1/60 s at the 44100 Hz recording rate.
		data =  new float[735]; 
		// Ring buffer of the last four loudness values. arrayInsertionPos wraps from 3 back to 0.
		sumArraySize = 4;
		sumArray =  new float[sumArraySize]; 
	
		for(int i = 0; i < sumArray.Length ; i++)
		{
			sumArray[i] = 0;	
		}
		
		if(device == null)
		{
			device = Microphone.devices[0];
		}	
			// Loops a 999-second clip at 44100 Hz, so the read position restarts at 0 when the
			// clip wraps.
			audiooo.clip = Microphone.Start(device,true,999,44100);
			arrayInsertionPos = 0;
			Resources.UnloadUnusedAssets();
		// Loads frames 1 to 8 from the folder named by selectedMouth; for example, 5 loads "5/1"
		// to "5/8".
		_1_1.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(""+Singleton<GV>.Instance.selectedMouth+"/1");
		_1_2.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(""+Singleton<GV>.Instance.selectedMouth+"/2");
		_1_3.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(""+Singleton<GV>.Instance.selectedMouth+"/3");
		_1_4.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(""+Singleton<GV>.Instance.selectedMouth+"/4");
		_1_5.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(""+Singleton<GV>.Instance.selectedMouth+"/5");
		_1_6.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(""+Singleton<GV>.Instance.selectedMouth+"/6");
		_1_7.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(""+Singleton<GV>.Instance.selectedMouth+"/7");
		_1_8.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(""+Singleton<GV>.Instance.selectedMouth+"/8");
		Camera.main.aspect = 1.6666666f;
		// The loading is over once the chosen mouth's frames are in.
		Singleton<GV>.Instance.adInProgress = false;
		
		
	
	}
	
	// Update is called once per frame
	void Update () {

		
		if(!Singleton<GV>.Instance.firstTime)
		{
				if(!Singleton<GV>.Instance.adInProgress)
				{
			
						if(audiooo.enabled == false) { return; }
			
						// Start of the newest full window, one sample behind the write head.
						// Update returns until more than 736 samples exist, and briefly again each
						// time the looping clip wraps.
						int micPos = Microphone.GetPosition(device) - (data.Length + 1);
			
						if(micPos <= 0) { return; }
			
						audiooo.clip.GetData(data,micPos);
			
						float input = 0f;
						foreach(float f in data)
						{
							input+=Mathf.Abs(f);
			
						}
							// Ten times the mean absolute sample: a mean of 0.05 gives 0.5.
							input = input*10 / data.Length;
			
						sumArray[arrayInsertionPos] = input;
						arrayInsertionPos++;
						if(arrayInsertionPos == sumArraySize)
						{
							arrayInsertionPos = 0;
						}
			
						float avgInput = 0;
			
						foreach(float f in sumArray)
						{
							avgInput += f;
						}
						// Mean of the four buffered values. In the first three frames the zeros
						// from Start pull the level down.
						avgInput = avgInput / ( sumArraySize *1f) ;
			
						// Bands are 0.162 wide from 0.39 to 1.2, then one band up to 2.75. An
						// average of 0.5 falls in [0.39, 0.552) and shows frame 2; anything from
						// 2.75 up shows 8.
						if(avgInput < 0.39)
						{
							showRespectiveMouthOrSelection(1);
			
			
						}else if(avgInput < 0.552)
						{
							showRespectiveMouthOrSelection(2);
			
						}else if(avgInput < 0.714)
						{
							showRespectiveMouthOrSelection(3);
			
						}else if(avgInput < 0.876)
						{
							showRespectiveMouthOrSelection(4);
			
						}else if(avgInput < 1.038)
						{
							showRespectiveMouthOrSelection(5);
			
						}else if(avgInput < 1.2)
						{
							showRespectiveMouthOrSelection(6);
			
						}else if(avgInput < 2.75)
						{
							showRespectiveMouthOrSelection(7);
			
						}
						else
						{
							showRespectiveMouthOrSelection(8);
						}
				}
				else
				{
					// The mic is not read here; the loading sprite replaces the mouth.
					showRespectiveMouthOrSelection(9);
				}
		}else{//fisrt time i.e. unlerstanding time
			
						// Same reading and banding as above, but adInProgress is not checked.
						if(audiooo.enabled == false) { return; }
			
						int micPos = Microphone.GetPosition(device) - (data.Length + 1);
			
						if(micPos <= 0) { return; }
			
						audiooo.clip.GetData(data,micPos);
			
						float input = 0f;
						foreach(float f in data)
						{
							input+=Mathf.Abs(f);
			
						}
							input = input*10 / data.Length;
			
						sumArray[arrayInsertionPos] = input;
						arrayInsertionPos++;
						if(arrayInsertionPos == sumArraySize)
						{
							arrayInsertionPos = 0;
						}
			
						float avgInput = 0;
			
						foreach(float f in sumArray)
						{
							avgInput += f;
						}
						avgInput = avgInput / ( sumArraySize *1f) ;
			
						if(avgInput < 0.39)
						{
							showRespectiveMouthOrSelection(1);
			
			
						}else if(avgInput < 0.552)
						{
							showRespectiveMouthOrSelection(2);
			
						}else if(avgInput < 0.714)
						{
							showRespectiveMouthOrSelection(3);
			
						}else if(avgInput < 0.876)
						{
							showRespectiveMouthOrSelection(4);
			
						}else if(avgInput < 1.038)
						{
							showRespectiveMouthOrSelection(5);
			
						}else if(avgInput < 1.2)
						{
							showRespectiveMouthOrSelection(6);
			
						}else if(avgInput < 2.75)
						{
							showRespectiveMouthOrSelection(7);
			
						}
						else
						{
							showRespectiveMouthOrSelection(8);
						}
			
		}
		
		// Any touch that ends, or Escape held this frame, shows the loading sprite and loads
		// mainScene, but only when not loading.
		if(!Singleton<GV>.Instance.adInProgress){
				for (int i = 0; i < Input.touchCount; i++) {
		
					if(Input.GetTouch(i).phase == TouchPhase.Began)
					{
		
					}
					else if(Input.GetTouch(i).phase == TouchPhase.Ended)
					{
						showRespectiveMouthOrSelection(9);
						Application.LoadLevel("mainScene");
					}
					else if (Input.GetTouch(i).phase == TouchPhase.Moved) {
		
					}
		
				}
				if (Input.GetKey(KeyCode.Escape)) {
					showRespectiveMouthOrSelection(9);
					
					Application.LoadLevel("mainScene");
				}
		}	
		
		
		
	
	}
	/// <summary>
	/// Hides all nine renderers, then enables one: 1 to 8 are mouth frames, 9 is loading, and any
	/// other value leaves all hidden.
	/// </summary>
	void showRespectiveMouthOrSelection(int valuee)
	{
		hideAll();
		if(valuee == 1)
		{
			_1_1.enabled = true;
		}else if(valuee == 2)
		{
			_1_2.enabled = true;
		}else if(valuee == 3)
		{
			_1_3.enabled = true;
		}else if(valuee == 4)
		{
			_1_4.enabled = true;
		}else if(valuee == 5)
		{
			_1_5.enabled = true;
		}else if(valuee == 6)
		{
			_1_6.enabled = true;
		}else if(valuee == 7)
		{
			_1_7.enabled = true;
		}else if(valuee == 8)
		{
			_1_8.enabled = true;
		}else if(valuee == 9)
		{
			loading.enabled = true;
		}
	}
	
	void hideAll(){
		_1_1.enabled = false;
		_1_2.enabled = false;
		_1_3.enabled = false;
		_1_4.enabled = false;
		_1_5.enabled = false;
		_1_6.enabled = false;
		_1_7.enabled = false;
		_1_8.enabled = false;
		loading.enabled = false;
	}
	
	void OnDestroy () {
		// Ends the recording that Start began, so the microphone is free once the scene is gone.
		Microphone.End(device);
	}
	
}
