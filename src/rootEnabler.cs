/*
 * Activates the UI root half a second after Start, then slides the UI camera to local Y -30 over
 * two seconds with a bounce.
 */
using UnityEngine;

public class rootEnabler : MonoBehaviour {

	
	public Camera camUI;
	public UIRoot rt;
	
	// Use this for initialization
	void Start () {
		Invoke("enableTouches" , 0.5f);
		print("Root pos = " + rt.gameObject.transform.localPosition);
	
	}
	void enableTouches()
	{
		rt.gameObject.SetActive(true);
		LeanTween.moveLocalY(camUI.gameObject , -30f , 2f).setEase(LeanTweenType.easeOutBounce);
	}
	
}
