using UnityEngine;

/// <summary>
/// Collidable switch to bring up code entry keypad hud.
/// Code random up to 3 digits, just set range in HQCode.cs
/// Eg. 
///    range = 0,9 generate random digits from 0-9
///    add a new value in HQCode, say code2, so both keys are coordinated!
///    pass in code1 to this keypad, code2 to the next one you create
/// </summary>
public class HQKeypad : Switch {
	/// <summary>
	/// Read in Start and written once the code is correct. A value above 0 means the door was
	/// opened.
	/// </summary>
	private const string KEY = "door-headquarters";	// save this info forever
	public CodeHQ codeHQ;							// holds codes used for this level

	HUDController hud;
	bool miniGameInProgress;
	string code;
	
	// cache references
	protected override void Awake() {
		base.Awake();
		
		hud = FindObjectOfType(typeof(HUDController)) as HUDController;
	}
	
	// check to see if hq keypad activated before
	private void Start() {
		bool opened;
		DataManager gameData = DataManager.instance;   // use or fallback to PlayerPrefs

		if(gameData)
			opened = gameData.GetInt(KEY, 0) > 0;
		else
			opened = PlayerPrefs.GetInt(KEY, 0) > 0;

		// Once solved, the whole keypad hierarchy is deactivated on every later load.
		if(opened)
			gameObject.SetActiveRecursively(false);
	}
	
	// hide least prefered getting activated
	protected override void OnTriggerEnter(Collider other) {
		// Records entry time. OnTriggerStay opens the keypad only after the player has stayed
		// timeToWaitForTrigger seconds.
		if(!triggered && other.gameObject.tag == "Player") {
			triggerEnterTime = Time.time;
			if(disarmStartAudioSource)
				disarmStartAudioSource.Play();
		}
	}

	// disable mini game if exiting and closing hud window
	protected override void OnTriggerStay(Collider other) {
		// load hud if valid keypad hit
		if(other.gameObject.tag == "Player") {
			float diffTime = Time.time - triggerEnterTime;
			// miniGameInProgress stops the keypad reopening every frame while the player stays
			// inside. Exiting clears it so re-entry can open it again.
			if(!miniGameInProgress && !triggered && diffTime >= timeToWaitForTrigger)
			{	
				if(disarmStartAudioSource)
					disarmStartAudioSource.Stop();
				EnableKeypad();
			}
		}
	}
	
	protected override void OnTriggerExit(Collider other) {
		if(other.gameObject.tag == "Player") {
			if(disarmStartAudioSource)
				disarmStartAudioSource.Stop();
			miniGameInProgress = false;
		}
	}
	
	// bring up hud and pass it a code entry game
	private void EnableKeypad() {
		// string out the codes into one single string
		string[] codeArray = codeHQ.Code.Split(',');
		// Code needs at least three comma-separated parts, and extra parts are ignored. "4,0,7"
		// becomes "407".
		code = string.Format("{0}{1}{2}", codeArray[0], codeArray[1], codeArray[2]);
		
		miniGameInProgress = true;
		hud.ShowKeypad(code, gameObject);
	}
	
	// code was correct, trigger the switch
	private void OnKeypadSequenceCorrect() {
		if(!oneTimeUse)
			triggered = false;
		
		TriggerSwitch();
		miniGameInProgress = false;
		
		if(disarmCompleteAudioSource)
			disarmCompleteAudioSource.Play();
		
		// remember to keep open HQ going forward
		DataManager gameData = DataManager.instance;   // use or fallback to PlayerPrefs
		if(gameData)
			gameData.SetInt(KEY, 1);
		else
			PlayerPrefs.SetInt (KEY, 1);
		// Saved in both branches so the open state reaches disk straight away.
		PlayerPrefs.Save();
		
		// send message to connected msg box
		HUDController hud = HUDController.Instance;
        if (hud) { 
		    hud.Splat("HQ ACCESS ELEVATED", 3f, false);
        }
	}
	
	/// <summary>
	/// A wrong code changes nothing here, and the player can retry.
	/// </summary>
	private void OnKeypadSequenceIncorrect() {
	}
}
