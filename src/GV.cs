/// <summary>
/// The state of one run, shared by every scene through Singleton<GV>. All start at 0 or false.
/// </summary>
public class GV {

	public int openingCount;
	public bool popupInProgress;
	public int selectedMouth;
	public bool adInProgress;
	public bool firstTime;
	
}
