/*
 * Runs a menu of sixteen sprites, sp1 to sp16, placed on a ring around the world origin. The ring
 * spins slowly by itself and follows horizontal drags, and every frame all sixteen sprites are
 * placed again from one angle. Sprites whose computed depth is above 341 animate and turn their
 * matching p object. Start sets up the ring, counts openings, may show a rating prompt, and
 * schedules EnableWheels, which slides p1 to p16 into place one after another. The exit and rating
 * popups set Time.timeScale to 0, and their close handlers set it back and clear popupInProgress.
 */
using UnityEngine;

public class mainController : MonoBehaviour {

	/// <summary>
	/// Start copies this from sp1. Every sprite is put back here each frame before it is swung to
	/// its slot, so rotations never build up across frames.
	/// </summary>
	private Vector3 initialPossition;
	/// <summary>
	/// Ring angle in degrees, passed to ResetAndPossitionMouths every frame. It grows by 0.2 per
	/// frame when idle and is replaced by the drag-based angle while dragging.
	/// </summary>
	private float tempAngle  ;
	/// <summary>
	/// Ring sprites. Each must carry UISprite and UISpriteAnimation, which ResetAndPossitionMouths
	/// looks up every frame.
	/// </summary>
	public GameObject sp1 , sp2 , sp3 , sp4 , sp5 , sp6 , sp7 , sp8 , sp9 , sp10 , sp11 , sp12 , sp13 , sp14 , sp15 , sp16;
	/// <summary>
	/// Paired with sp1 to sp16 by number: pN turns only while spN is past the depth threshold.
	/// EnableWheels tweens each pN into its place.
	/// </summary>
	public GameObject p1 , p2 , p3 , p4 , p5 , p6 , p7 , p8 , p9 , p10 , p11 , p12 , p13 , p14 , p15 , p16;
	private bool isDragging;
	/// <summary>
	/// Touch x at the start of a drag. Drag angles are measured from this value, not added to the
	/// previous angle.
	/// </summary>
	private float startX;
	public Camera cam;
	public Camera mainCam;
	
	/// <summary>
	/// Text and store link given to the rating popup in both branches of ShowRatePopupIfRequired.
	/// </summary>
	string rateText = "If you like Mouth Off 3, please take a moment to rate it. Thank you for your support!";
	string rateUrl = "market://details?id=com.veldevel.mouthoff3";
	
	// Use this for initialization
	void Start () {
		// Must come before ResetAndPossitionMouths(0), which reads this field. All sixteen sprites
		// share sp1's starting spot, so only sp1's placement in the scene matters.
		initialPossition = sp1.transform.localPosition;
		ResetAndPossitionMouths(0);
		tempAngle = 0;
		// Rises once per Start of this scene. The rating check first runs on the ninth Start (9 >
		// 8) and on every Start after it.
		Singleton<GV>.Instance.openingCount++;
		if(Singleton<GV>.Instance.openingCount > 8)
		{
			ShowRatePopupIfRequired();
		}
		// Both cameras get the same fixed aspect, overriding the one Unity derives from the
		// screen.
		cam.aspect = 1.6753926f;
		mainCam.aspect = 1.6753926f;
		// Invoke counts scaled time, so a popup holding timeScale at 0 delays this call. The last
		// tween starts 0.85 s later and lasts 1 s, so without a pause the wheels settle about 4.05
		// s after Start.
		Invoke("EnableWheels" , 2.2f);
		
	}
	
	// Update is called once per frame
	void Update () {
		if(isDragging)
		{
			print("Length is" +  (UICamera.lastTouchPosition.x - startX));
			// Absolute angle from the drag start: 400 px of travel is a full -360°, so moving 100
			// px right gives -90° and moving left turns the other way. On the first dragging frame
			// the offset is 0, so the angle becomes 0 whatever the spin had reached.
			tempAngle = (( (UICamera.lastTouchPosition.x - startX) )* -360)/400;
			ResetAndPossitionMouths(tempAngle);	
		}
		else
		{
			// Adds 0.2° per rendered frame, not per second, so at 60 fps the ring turns 12° a
			// second, and it keeps turning while timeScale is 0. After a drag the spin continues
			// from the last drag angle.
			tempAngle = tempAngle + 0.2f;
			ResetAndPossitionMouths(tempAngle);
		}
		// Every Escape press creates a new confirmation dialog and pauses scaled time until
		// OnDialogPopUpClose runs.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			
			var pop = AndroidDialog.Create ("Confirm !!", "Do you really want to exit?");
			pop.addEventListener ("complete", OnDialogPopUpClose);	
    		Time.timeScale = 0;
		}
		
		
	}
	
	/// <summary>
	/// Detaches from the dialog that raised the event, restores time and clears popupInProgress
	/// before acting. Only the result "YES" quits; any other answer just resumes.
	/// </summary>
	void OnDialogPopUpClose(UnionAssets.FLE.CEvent e) {
    	var pop = e.dispatcher as AndroidDialog;
    	pop.removeEventListener ("complete", OnDialogPopUpClose);
    	
    	string result = e.data.ToString ();
		Time.timeScale = 1;
		Singleton<GV>.Instance.popupInProgress = false;
		if(result == "YES")
		{
			Application.Quit();
		}
		
    
    }
	
	/// <summary>
	/// Rebuilds the ring for angle theeta. Each sprite goes back to initialPossition and is swung
	/// about the Y axis through the origin by its slot angle plus theeta; slots are 22.5° apart
	/// (360/16). Its rotation is then cleared, and its depth is taken from the new z, so sprites
	/// further along -z draw above the others.
	/// </summary>
	void ResetAndPossitionMouths(float theeta)
	{
		sp1.transform.localPosition = initialPossition;
		sp2.transform.localPosition = initialPossition;
		sp3.transform.localPosition = initialPossition;
		sp4.transform.localPosition = initialPossition;
		sp5.transform.localPosition = initialPossition;
		sp6.transform.localPosition = initialPossition;
		sp7.transform.localPosition = initialPossition;
		sp8.transform.localPosition = initialPossition;
		sp9.transform.localPosition = initialPossition;
		sp10.transform.localPosition = initialPossition;
		sp11.transform.localPosition = initialPossition;
		sp12.transform.localPosition = initialPossition;
		sp13.transform.localPosition = initialPossition;
		sp14.transform.localPosition = initialPossition;
		sp15.transform.localPosition = initialPossition;
		sp16.transform.localPosition = initialPossition;
		
		// RotateAround also turns the object. Resetting rotation on the next line keeps only the
		// change of position.
		sp1.transform.RotateAround(Vector3.zero , Vector3.up , 0 + theeta);
		sp1.transform.rotation = Quaternion.identity;
		// The cast truncates z before it is negated: z = -350.7 becomes -350, giving depth 350.
		sp1.GetComponent<UISprite>().depth = (int)sp1.transform.localPosition.z * -1;
		
		sp2.transform.RotateAround(Vector3.zero , Vector3.up , 22.5f + theeta);
		sp2.transform.rotation = Quaternion.identity;
		sp2.GetComponent<UISprite>().depth = (int)sp2.transform.localPosition.z * -1;
		
		sp3.transform.RotateAround(Vector3.zero , Vector3.up , 45f + theeta);
		sp3.transform.rotation = Quaternion.identity;
		sp3.GetComponent<UISprite>().depth = (int)sp3.transform.localPosition.z * -1;
		
		sp4.transform.RotateAround(Vector3.zero , Vector3.up , 67.5f + theeta);
		sp4.transform.rotation = Quaternion.identity;
		sp4.GetComponent<UISprite>().depth = (int)sp4.transform.localPosition.z * -1;
		
		sp5.transform.RotateAround(Vector3.zero , Vector3.up , 90 + theeta);
		sp5.transform.rotation = Quaternion.identity;
		sp5.GetComponent<UISprite>().depth = (int)sp5.transform.localPosition.z * -1;
		
		sp6.transform.RotateAround(Vector3.zero , Vector3.up , 112.5f + theeta);
		sp6.transform.rotation = Quaternion.identity;
		sp6.GetComponent<UISprite>().depth = (int)sp6.transform.localPosition.z * -1;
		
		sp7.transform.RotateAround(Vector3.zero , Vector3.up , 135f + theeta);
		sp7.transform.rotation = Quaternion.identity;
		sp7.GetComponent<UISprite>().depth = (int)sp7.transform.localPosition.z * -1;
		
		sp8.transform.RotateAround(Vector3.zero , Vector3.up , 157.5f + theeta);
		sp8.transform.rotation = Quaternion.identity;
		sp8.GetComponent<UISprite>().depth = (int)sp8.transform.localPosition.z * -1;
		
		sp9.transform.RotateAround(Vector3.zero , Vector3.up , 180f + theeta);
		sp9.transform.rotation = Quaternion.identity;
		sp9.GetComponent<UISprite>().depth = (int)sp9.transform.localPosition.z * -1;
		
		sp10.transform.RotateAround(Vector3.zero , Vector3.up , 202.5f + theeta);
		sp10.transform.rotation = Quaternion.identity;
		sp10.GetComponent<UISprite>().depth = (int)sp10.transform.localPosition.z * -1;
		
		sp11.transform.RotateAround(Vector3.zero , Vector3.up , 225f + theeta);
		sp11.transform.rotation = Quaternion.identity;
		sp11.GetComponent<UISprite>().depth = (int)sp11.transform.localPosition.z * -1;
		
		sp12.transform.RotateAround(Vector3.zero , Vector3.up , 247.5f + theeta);
		sp12.transform.rotation = Quaternion.identity;
		sp12.GetComponent<UISprite>().depth = (int)sp12.transform.localPosition.z * -1;
		
		sp13.transform.RotateAround(Vector3.zero , Vector3.up , 270 + theeta);
		sp13.transform.rotation = Quaternion.identity;
	    sp13.GetComponent<UISprite>().depth = (int)sp13.transform.localPosition.z * -1;
		
		sp14.transform.RotateAround(Vector3.zero , Vector3.up , 292.5f + theeta);
		sp14.transform.rotation = Quaternion.identity;
		sp14.GetComponent<UISprite>().depth = (int)sp14.transform.localPosition.z * -1;
		
		sp15.transform.RotateAround(Vector3.zero , Vector3.up , 315f + theeta);
		sp15.transform.rotation = Quaternion.identity;
		sp15.GetComponent<UISprite>().depth = (int)sp15.transform.localPosition.z * -1;
		
		sp16.transform.RotateAround(Vector3.zero , Vector3.up , 337.5f + theeta);
		sp16.transform.rotation = Quaternion.identity;
		sp16.GetComponent<UISprite>().depth = (int)sp16.transform.localPosition.z * -1;
		
		// Depth above 341 marks the sprites in front: they animate at 10 fps and pN rotates about
		// its forward axis by theeta. Rotate is relative, so pN gains another theeta every frame
		// it stays in front. The other sprites stop and show their first frame, "N_1".
		if(sp1.GetComponent<UISprite>().depth > 341)
		{
			sp1.GetComponent<UISpriteAnimation>().framesPerSecond = 10;
			p1.transform.Rotate(Vector3.forward , theeta);
			
		}
		else
		{
			sp1.GetComponent<UISpriteAnimation>().framesPerSecond = 0;
			sp1.GetComponent<UISprite>().spriteName = "1_1";
		}
		
		if(sp2.GetComponent<UISprite>().depth > 341)
		{
			sp2.GetComponent<UISpriteAnimation>().framesPerSecond = 10;
			p2.transform.Rotate(Vector3.forward , theeta);
			
		}
		else
		{
			sp2.GetComponent<UISpriteAnimation>().framesPerSecond = 0;
			sp2.GetComponent<UISprite>().spriteName = "2_1";
		}
		
		if(sp3.GetComponent<UISprite>().depth > 341)
		{
			sp3.GetComponent<UISpriteAnimation>().framesPerSecond = 10;
			p3.transform.Rotate(Vector3.forward , theeta);
			
		}
		else
		{
			sp3.GetComponent<UISpriteAnimation>().framesPerSecond = 0;
			sp3.GetComponent<UISprite>().spriteName = "3_1";
		}
		
		if(sp4.GetComponent<UISprite>().depth > 341)
		{
			sp4.GetComponent<UISpriteAnimation>().framesPerSecond = 10;
			p4.transform.Rotate(Vector3.forward , theeta);
			
		}
		else
		{
			sp4.GetComponent<UISpriteAnimation>().framesPerSecond = 0;
			sp4.GetComponent<UISprite>().spriteName = "4_1";
		}
		
		if(sp5.GetComponent<UISprite>().depth > 341)
		{
			sp5.GetComponent<UISpriteAnimation>().framesPerSecond = 10;
			p5.transform.Rotate(Vector3.forward , theeta);
			
		}
		else
		{
			sp5.GetComponent<UISpriteAnimation>().framesPerSecond = 0;
			sp5.GetComponent<UISprite>().spriteName = "5_1";
		}
		
		if(sp6.GetComponent<UISprite>().depth > 341)
		{
			sp6.GetComponent<UISpriteAnimation>().framesPerSecond = 10;
			p6.transform.Rotate(Vector3.forward , theeta);
			
		}
		else
		{
			sp6.GetComponent<UISpriteAnimation>().framesPerSecond = 0;
			sp6.GetComponent<UISprite>().spriteName = "6_1";
		}
		
		if(sp7.GetComponent<UISprite>().depth > 341)
		{
			sp7.GetComponent<UISpriteAnimation>().framesPerSecond = 10;
			p7.transform.Rotate(Vector3.forward , theeta);
			
		}
		else
		{
			sp7.GetComponent<UISpriteAnimation>().framesPerSecond = 0;
			sp7.GetComponent<UISprite>().spriteName = "7_1";
		}
		
		if(sp8.GetComponent<UISprite>().depth > 341)
		{
			sp8.GetComponent<UISpriteAnimation>().framesPerSecond = 10;
			p8.transform.Rotate(Vector3.forward , theeta);
			
		}
		else
		{
			sp8.GetComponent<UISpriteAnimation>().framesPerSecond = 0;
			sp8.GetComponent<UISprite>().spriteName = "8_1";
		}
		
		if(sp9.GetComponent<UISprite>().depth > 341)
		{
			sp9.GetComponent<UISpriteAnimation>().framesPerSecond = 10;
			p9.transform.Rotate(Vector3.forward , theeta);
			
		}
		else
		{
			sp9.GetComponent<UISpriteAnimation>().framesPerSecond = 0;
			sp9.GetComponent<UISprite>().spriteName = "9_1";
		}
		
		if(sp10.GetComponent<UISprite>().depth > 341)
		{
			sp10.GetComponent<UISpriteAnimation>().framesPerSecond = 10;
			p10.transform.Rotate(Vector3.forward , theeta);
			
		}
		else
		{
			sp10.GetComponent<UISpriteAnimation>().framesPerSecond = 0;
			sp10.GetComponent<UISprite>().spriteName = "10_1";
		}
		
		if(sp11.GetComponent<UISprite>().depth > 341)
		{
			sp11.GetComponent<UISpriteAnimation>().framesPerSecond = 10;
			p11.transform.Rotate(Vector3.forward , theeta);
			
		}
		else
		{
			sp11.GetComponent<UISpriteAnimation>().framesPerSecond = 0;
			sp11.GetComponent<UISprite>().spriteName = "11_1";
		}
		
		if(sp12.GetComponent<UISprite>().depth > 341)
		{
			sp12.GetComponent<UISpriteAnimation>().framesPerSecond = 10;
			p12.transform.Rotate(Vector3.forward , theeta);
			
		}
		else
		{
			sp12.GetComponent<UISpriteAnimation>().framesPerSecond = 0;
			sp12.GetComponent<UISprite>().spriteName = "12_1";
		}
		
		if(sp13.GetComponent<UISprite>().depth > 341)
		{
			sp13.GetComponent<UISpriteAnimation>().framesPerSecond = 10;
			p13.transform.Rotate(Vector3.forward , theeta);
			
		}
		else
		{
			sp13.GetComponent<UISpriteAnimation>().framesPerSecond = 0;
			sp13.GetComponent<UISprite>().spriteName = "13_1";
		}
		
		if(sp14.GetComponent<UISprite>().depth > 341)
		{
			sp14.GetComponent<UISpriteAnimation>().framesPerSecond = 10;
			p14.transform.Rotate(Vector3.forward , theeta);
			
		}
		else
		{
			sp14.GetComponent<UISpriteAnimation>().framesPerSecond = 0;
			sp14.GetComponent<UISprite>().spriteName = "14_1";
		}
		
		if(sp15.GetComponent<UISprite>().depth > 341)
		{
			sp15.GetComponent<UISpriteAnimation>().framesPerSecond = 10;
			p15.transform.Rotate(Vector3.forward , theeta);
			
		}
		else
		{
			sp15.GetComponent<UISpriteAnimation>().framesPerSecond = 0;
			sp15.GetComponent<UISprite>().spriteName = "15_1";
		}
		
		if(sp16.GetComponent<UISprite>().depth > 341)
		{
			sp16.GetComponent<UISpriteAnimation>().framesPerSecond = 10;
			p16.transform.Rotate(Vector3.forward , theeta);
			
		}
		else
		{
			sp16.GetComponent<UISpriteAnimation>().framesPerSecond = 0;
			sp16.GetComponent<UISprite>().spriteName = "16_1";
		}
			
		
		
		
	}
	
	/// <summary>
	/// NGUI click on this object. A tap with no drag also leaves drag mode.
	/// </summary>
	void OnClick()
	{
		print("BG Clicking is working");
		isDragging = false;
	}
	
	/// <summary>
	/// Enters drag mode and records the x that Update measures from.
	/// </summary>
	void OnDragStart()
	{
		print("OnDragStart is working");
		isDragging = true;
		startX = UICamera.lastTouchPosition.x;
		
		
	}
	
	/// <summary>
	/// Returns to the idle spin, which resumes from the last drag angle.
	/// </summary>
	void OnDragEnd()
	{
		print("OnDragEnd is working");
		isDragging = false;
	
	}
	
	/// <summary>
	/// Moves p1 to p16 to their own local Y targets, each over 1 s with ease-out cubic. Starts are
	/// 0.05 s apart, from 0.1 s to 0.85 s, so they arrive one after another.
	/// </summary>
	void EnableWheels()
	{
			
		LeanTween.moveLocalY(p1.gameObject , -79.6f , 1f).setEase(LeanTweenType.easeOutCubic).setDelay(0.1f);
		LeanTween.moveLocalY(p2.gameObject , -80.4f , 1f).setEase(LeanTweenType.easeOutCubic).setDelay(0.15f);
		LeanTween.moveLocalY(p3.gameObject , -81.2f , 1f).setEase(LeanTweenType.easeOutCubic).setDelay(0.2f);
		LeanTween.moveLocalY(p4.gameObject , -81.6f , 1f).setEase(LeanTweenType.easeOutCubic).setDelay(0.25f);
		LeanTween.moveLocalY(p5.gameObject , -82.1f , 1f).setEase(LeanTweenType.easeOutCubic).setDelay(0.3f);
		LeanTween.moveLocalY(p6.gameObject , -82.1f , 1f).setEase(LeanTweenType.easeOutCubic).setDelay(0.35f);
		LeanTween.moveLocalY(p7.gameObject , -82.5f , 1f).setEase(LeanTweenType.easeOutCubic).setDelay(0.4f);
		LeanTween.moveLocalY(p8.gameObject , -82.7f , 1f).setEase(LeanTweenType.easeOutCubic).setDelay(0.45f);
		LeanTween.moveLocalY(p9.gameObject , -82.6f , 1f).setEase(LeanTweenType.easeOutCubic).setDelay(0.5f);
		LeanTween.moveLocalY(p10.gameObject , -82.7f , 1f).setEase(LeanTweenType.easeOutCubic).setDelay(0.55f);
		LeanTween.moveLocalY(p11.gameObject , -82.4f , 1f).setEase(LeanTweenType.easeOutCubic).setDelay(0.6f);
		LeanTween.moveLocalY(p12.gameObject , -82.2f , 1f).setEase(LeanTweenType.easeOutCubic).setDelay(0.65f);
		LeanTween.moveLocalY(p13.gameObject , -81.8f , 1f).setEase(LeanTweenType.easeOutCubic).setDelay(0.7f);
		LeanTween.moveLocalY(p14.gameObject , -81.5f , 1f).setEase(LeanTweenType.easeOutCubic).setDelay(0.75f);
		LeanTween.moveLocalY(p15.gameObject , -80.9f , 1f).setEase(LeanTweenType.easeOutCubic).setDelay(0.8f);
		LeanTween.moveLocalY(p16.gameObject , -79.9f , 1f).setEase(LeanTweenType.easeOutCubic).setDelay(0.85f);
		
		
	}
	
	
	/// <summary>
	/// Can run only while popupInProgress is false, and leaves it true only if a popup was created.
	/// </summary>
	void ShowRatePopupIfRequired(){
		if(!Singleton<GV>.Instance.popupInProgress)
		{
			Singleton<GV>.Instance.popupInProgress = true;
			System.DateTime todayDate = System.DateTime.Now;
			// The saved time is a DateTime.ToBinary value stored as a string. When the key is
			// missing the default is today's own value, so the difference below comes out zero.
			long tempLongg =  System.Convert.ToInt64( PlayerPrefs.GetString("sysString" , todayDate.ToBinary().ToString()) );
			
			System.DateTime tempDateFromString = System.DateTime.FromBinary(tempLongg);
			
			
			// Days counts whole days only: 8 days 1 hour gives 8 and shows the popup, while 7 days
			// 23 hours gives 7 and does not.
			System.TimeSpan differenceSpan = todayDate.Subtract(tempDateFromString);
			// When a popup shows, popupInProgress stays true until it closes.
			if(differenceSpan.Days > 7 || differenceSpan.TotalMilliseconds == 0)
			{
				// Zero means no time was saved yet. This branch writes nothing, so the popup
				// returns on later openings until a close with RATED or DECLINED saves a time.
				if(differenceSpan.TotalMilliseconds == 0)
				{
					var pop = AndroidRateUsPopUp.Create ("Rate Us", rateText, rateUrl);
			
					pop.addEventListener ("complete", OnRatePopUpClose);	
    				Time.timeScale = 0;
					
					
				}
				else // 7 days passed. and popup is to be shown.
				{
					var pop = AndroidRateUsPopUp.Create ("Rate Us", rateText, rateUrl);
			
					pop.addEventListener ("complete", OnRatePopUpClose);	
    				Time.timeScale = 0;
					// Saving here restarts the interval as soon as the popup appears, whatever the
					// answer.
					PlayerPrefs.SetString("sysString" , System.DateTime.Now.ToBinary().ToString());
				}
    		}
			else
			{
				// No popup this time, so the flag is released for later checks.
				Singleton<GV>.Instance.popupInProgress = false;
			}
		}
		
	}
	
	/// <summary>
	/// Detaches from the popup, resumes time and frees popupInProgress. Only RATED or DECLINED save
	/// the current time; any other result keeps the old saved time, and the next check compares
	/// against it.
	/// </summary>
	void OnRatePopUpClose(UnionAssets.FLE.CEvent e) {
    	var pop =  e.dispatcher as AndroidRateUsPopUp;
    	pop.removeEventListener ("complete", OnRatePopUpClose);
    	
    	string result = e.data.ToString ();
		Time.timeScale = 1;
		Singleton<GV>.Instance.popupInProgress = false;
		if(result == "RATED" || result == "DECLINED")
		{
			PlayerPrefs.SetString("sysString" , System.DateTime.Now.ToBinary().ToString());
		}
		
    
    }
	
}
