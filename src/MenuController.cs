using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuController : MonoBehaviour {
	public string iTunesURL;
	public string androidAppPackageName;
	public int launchCountBeforeRate = 3;
	public string nextLevel;
	public UICamera uiCamera;
	public Behaviour titleShowBehaviour;	
	public GameObject mainRoot;
	public Behaviour[] mainMenuHideBehaviours;
	public Behaviour[] mainMenuShowBehaviours;
	public GameObject newGameRoot;
	public UILabel newGameGenerationLabel;
	public Behaviour[] newGameHideBehaviours;
	public Behaviour[] newGameShowBehaviours;
	public GameObject armoryRoot;
	public ArmoryStoreManager armoryStoreManager;
	public Behaviour[] armoryMenuHideBehaviours;
	public Behaviour[] armoryMenuShowBehaviours;
	public GameObject armoryItemPanel;
	public GameObject armoryScrollbar;
	public GameObject optionsRoot;
	public GameObject leaderboardButton;
	public GUITexture joystickReferenceTexture;
	public Behaviour[] optionsMenuHideBehaviours;
	public Behaviour[] optionsMenuShowBehaviours;
	public Behaviour[] keypadShowBehaviours;
	public Behaviour[] keypadHideBehaviours;
	public KeypadController keypad;
	public Behaviour[] playhavenShowBehaviours;
	public Behaviour[] playhavenHideBehaviours;
	public GameObject debugButton;
	public GameObject playHavenRoot;
	public GameObject playHavenBackRoot;
	public UILabel phTokenLabel;
	public UILabel phSecretLabel;
	public Textfield phTokenTextfield;
	public Textfield phSecretTextfield;
	public GameObject helpRoot;
	public Behaviour[] helpMenuHideBehaviours;
	public Behaviour[] helpMenuShowBehaviours;
	public GameObject loadingRoot;
	public Behaviour[] loadingShowBehaviours;
	public UILabel loadingLabel;
	public UILabel loadingProgressLabel;
	
	private State state;
	private WWW www;
	
	public enum State {
		Launching,
		Main,
		Armory,
		Options,
		Help,
		Loading,
		Keypad,
		PlayHaven
	}
	
	void Awake() {
		// turn roots active until all root transition animations are complated
		mainRoot.SetActiveRecursively(true);
		newGameRoot.SetActiveRecursively(true);
		loadingRoot.SetActiveRecursively(true);
		optionsRoot.SetActiveRecursively(true);
		helpRoot.SetActiveRecursively(true);
		
		leaderboardButton.SetActiveRecursively(false);
	}
	
	void Start() {
		// if debug mode is disabled, remove the text from labels and destroy the debug menu button
		if (PlayerPrefs.GetInt(DebugModeTrigger.KEY_DEBUG_MODE, 0) == 0) {
			phTokenLabel.text = string.Empty;
			phSecretLabel.text = string.Empty;
			Destroy(debugButton);
		}
		
		// otherwise, setup the playhaven menu
		else {
			PlayHavenManager phm = PlayHavenManager.instance;
			if (phm) {
				string cachedPhToken = PlayerPrefs.GetString("ph-token", phm.token);
				string cachedPhSecret = PlayerPrefs.GetString("ph-secret", phm.secret);
				
				phTokenTextfield.OnTextfieldChanged += HandlePhTokenTextfieldOnTextfieldChanged;
				phSecretTextfield.OnTextfieldChanged += HandlePhSecretTextfieldOnTextfieldChanged;
				
				phTokenLabel.text = cachedPhToken;
				phSecretLabel.text = cachedPhSecret;
			}
		}
		
		StartCoroutine(LaunchMenu());
	}
	
	private void EnableColliders(GameObject parent, bool enable) {
		foreach (Collider c in parent.GetComponentsInChildren<Collider>()) {
			c.enabled = enable;
		}
	}
	

	private void HandlePhTokenTextfieldOnTextfieldChanged (string value)
	{
		PlayerPrefs.SetString("ph-token", value);
		PlayHaven.PlayHavenBinding.SetKeys(value, PlayHaven.PlayHavenBinding.secret);
	}

	private void HandlePhSecretTextfieldOnTextfieldChanged (string value)
	{
		PlayerPrefs.SetString("ph-secret", value);
		PlayHaven.PlayHavenBinding.SetKeys(PlayHaven.PlayHavenBinding.token, value);
	}
	
	IEnumerator LaunchMenu() {
		// wait to begin
		yield return new WaitForSeconds(1);
		
		// start the title animation
		titleShowBehaviour.enabled = true;
		
		yield return new WaitForSeconds(2);
		
		// show the main menu
		foreach (Behaviour b in mainMenuShowBehaviours) {
			if (b != titleShowBehaviour) {
				b.enabled = true;
			}
		}
		state = State.Main;
		
		// wait a tiny bit and enable the main root buttons and UI camera
		yield return new WaitForSeconds(0.75f);
		uiCamera.enabled = true;
		EnableColliders(mainRoot, true);
		
		EtceteraAndroid.askForReview(launchCountBeforeRate, 1, 1, "Rate Sol Runner!", "Please let us know how much you love the game so that we can make improvements!", androidAppPackageName, false);
	}
	
	public void Back() {
		uiCamera.enabled = false;				
		
		switch (state) {
		case State.Options:
			StartCoroutine(_BackFromOptions());
			break;
		
		case State.Help:
			StartCoroutine(_BackFromHelp());
			break;
		
		case State.Armory:
			StartCoroutine(_BackFromArmory());
			break;
		
		case State.Keypad:
			StartCoroutine(_BackFromKeypad());
			break;

		case State.PlayHaven:
			StartCoroutine(_BackFromPlayHavenMenu());
			break;
		}
	}
	
	public void Armory() {
		state = State.Armory;
		uiCamera.enabled = false;
		
		StartCoroutine(_Armory());
	}
	
	IEnumerator _Armory() {
		// disable all the buttons on the main menu
		EnableColliders(mainRoot, false);
		
		// hide the main menu to the left
		foreach (Behaviour b in mainMenuHideBehaviours) {
			b.enabled = true;
		}
		
		// wait a moment before showing the armory root
		yield return new WaitForSeconds(0.5f);
		EnableColliders(armoryRoot, true);
		
		foreach (Behaviour b in armoryMenuShowBehaviours) {
			b.enabled = true;
		}
		
		// wait a tiny bit and enable the armory root buttons and UI camera
		yield return new WaitForSeconds(0.75f);
		
		armoryStoreManager.Show(true);
		uiCamera.enabled = true;
	}
	
	IEnumerator _BackFromArmory() {
		// disable the armory root buttons and hide armory root to the right
		EnableColliders(armoryRoot, false);
		
		foreach (Behaviour b in armoryMenuHideBehaviours) {
			b.enabled = true;
		}
		
		// wait a bit and bring the main menu back
		yield return new WaitForSeconds(0.5f);
		
		foreach (Behaviour b in mainMenuShowBehaviours) {
			b.enabled = true;
		}
		
		// wait a tiny bit and enable the main menu buttons and UI camera
		yield return new WaitForSeconds(0.75f);
		EnableColliders(mainRoot, true);

		armoryStoreManager.Show(false);
		uiCamera.enabled = true;
	}
	
	private void OnArmoryHideComplete() {
        
	}
	
	public void Play(bool showIntro, int generation) {
		if (showIntro) {
            newGameGenerationLabel.text = string.Format(newGameGenerationLabel.text, generation);
			StartCoroutine(_ShowPlayIntro());
		}
		else {
			state = State.Loading;
			StartCoroutine(_Play(false));
		}
	}
	
	public void StartNewGame() {
		state = State.Loading;
		StartCoroutine(_Play(true));
	}
	
	IEnumerator _ShowPlayIntro() {
		// disable all the buttons on the main menu
		EnableColliders(mainRoot, false);
		
		// hide the main menu to the right
		foreach (Behaviour b in mainMenuHideBehaviours) {
			b.enabled = true;
		}
		
		// wait a moment before showing the new game root
		yield return new WaitForSeconds(0.5f);
		
		foreach (Behaviour b in newGameShowBehaviours) {
			b.enabled = true;
		}
		
		// wait a moment and enable buttons
		yield return new WaitForSeconds(1);
		EnableColliders(newGameRoot, true);
	}
	
	IEnumerator _Play(bool newGame) {
		loadingProgressLabel.text = string.Empty;
		loadingLabel.text = "LOADING";
		uiCamera.enabled = false;

		if (newGame) {
			// disable all the buttons on the new game root
			EnableColliders(newGameRoot, false);
			
			// hide the new game root the right
			foreach (Behaviour b in newGameHideBehaviours) {
				b.enabled = true;
			}
		}
		else {
			// disable all the buttons on the main root
			EnableColliders(mainRoot, false);
					
			// hide the main menu to the right
			foreach (Behaviour b in mainMenuHideBehaviours) {
				b.enabled = true;
			}
		}
		
		// wait a bit
		yield return new WaitForSeconds(0.5f);

		foreach (Behaviour b in loadingShowBehaviours) {
			b.enabled = true;
		}

		yield return new WaitForSeconds(1);
		
		// start loading the next level
		yield return StartCoroutine(LoadGame());
	}
	
	IEnumerator LoadGame() {
		// if no progress is defined, use the defined next level
		DataManager dm = DataManager.instance;
		string progressLevel = nextLevel;
		if (dm) {
			progressLevel = dm.GetString("progress");
			
			if (progressLevel == "menu")
				progressLevel = "infiltration";
			else if (progressLevel.Length == 0)
				progressLevel = nextLevel;
		
			// only download unbundled levels and override the active www instance
			if (progressLevel != "infiltration" && progressLevel != "bloodbath") {
				AssetBundleManager abm = AssetBundleManager.Instance;
				if (abm != null) {
					yield return new WaitForSeconds(1);
					abm.OnAssetLoadStarted += HandleAbmOnAssetLoadStarted;
					yield return StartCoroutine(abm.LoadAsset("levelpack1"));
					www = null;
					yield return new WaitForSeconds(1);
				}
				else if (Debug.isDebugBuild) {
					Debug.LogError("Asset bundle manager not found, so not able to load next scene");
				}
			}
		}
		
		yield return new WaitForSeconds(1);
		
		// load the level
		if (progressLevel.Length > 0) {
			Application.LoadLevel(progressLevel);
		}
	}
	
	void HandleAbmOnAssetLoadStarted (AssetBundleManager.Asset asset, WWW www)
	{
		this.www = www;
	}
	
	void Update() {
		switch (state) {
		case State.Loading:
			if (www != null) {
				if (www.progress < 1.0f) {
					loadingProgressLabel.text = string.Format("{0:#0.00}%", www.progress * 100);
					loadingLabel.text = "DOWNLOADING";
				}
				else {
					loadingProgressLabel.text = string.Empty;
					loadingLabel.text = "LOADING";
				}
			}
			else {
				loadingProgressLabel.text = string.Empty;
				loadingLabel.text = "LOADING";
			}
			break;
		}
	}
	
	public void Options() {
		state = State.Options;
		uiCamera.enabled = false;
		
		StartCoroutine(_Options());
	}
	
	IEnumerator _Options() {
		// disable all the buttons on the main menu
		EnableColliders(mainRoot, false);
		
		// hide the main menu to the left
		foreach (Behaviour b in mainMenuHideBehaviours) {
			b.enabled = true;
		}
		
		// wait a moment before showing the options root
		yield return new WaitForSeconds(0.5f);
		
		// show the options menu to the right
		foreach (Behaviour b in optionsMenuShowBehaviours) {
			b.enabled = true;
		}
		
		// wait a tiny bit and enable the options root buttons and UI camera
		yield return new WaitForSeconds(0.75f);
		EnableColliders(optionsRoot, true);
		uiCamera.enabled = true;
	}
	
	IEnumerator _BackFromOptions() {
		// hide the joystick reference texture just incase the options menu is being closed and the user turned on joystick mode
		joystickReferenceTexture.enabled = false;
		
		// disable the options root buttons and hide options root to the right
		EnableColliders(optionsRoot, false);
		
		foreach (Behaviour b in optionsMenuHideBehaviours) {
			b.enabled = true;
		}
		
		// wait a bit and bring the main menu back
		yield return new WaitForSeconds(0.5f);
		
		foreach (Behaviour b in mainMenuShowBehaviours) {
			b.enabled = true;
		}
		
		// wait a tiny bit and enable the main menu buttons and UI camera
		yield return new WaitForSeconds(0.75f);
		EnableColliders(mainRoot, true);
		uiCamera.enabled = true;
	}
	
	public void Help() {
		state = State.Help;
		uiCamera.enabled = false;
		
		StartCoroutine(_Help());
	}
	
	IEnumerator _Help() {
		// disable all the buttons on the main menu
		EnableColliders(mainRoot, false);
		
		// hide the main menu to the left
		foreach (Behaviour b in mainMenuHideBehaviours) {
			b.enabled = true;
		}
		
		// wait a moment before showing the options root
		yield return new WaitForSeconds(0.5f);

		foreach (Behaviour b in helpMenuShowBehaviours) {
			b.enabled = true;
		}
		
		// wait a tiny bit and enable the options root buttons and UI camera
		yield return new WaitForSeconds(0.75f);
		EnableColliders(helpRoot, true);
		uiCamera.enabled = true;
	}
	
	IEnumerator _BackFromHelp() {
		// disable the options root buttons and hide options root to the right
		EnableColliders(helpRoot, false);

		foreach (Behaviour b in helpMenuHideBehaviours) {
			b.enabled = true;
		}
		
		// wait a bit and bring the main menu back
		yield return new WaitForSeconds(0.5f);
		
		foreach (Behaviour b in mainMenuShowBehaviours) {
			b.enabled = true;
		}
		
		// wait a tiny bit and enable the main menu buttons and UI camera
		yield return new WaitForSeconds(0.75f);
		EnableColliders(mainRoot, true);
		uiCamera.enabled = true;
	}
	
	public void Keypad() {
		state = State.Keypad;
		uiCamera.enabled = false;
		
		StartCoroutine(_Keypad());
	}
	
	IEnumerator _Keypad() {
		keypad.ClearKeypad();
		
		// disable all the buttons on the options menu
		EnableColliders(optionsRoot, false);
		
		// hide the options menu to the left
		foreach (Behaviour b in optionsMenuHideBehaviours) {
			b.enabled = true;
		}
		
		// wait a bit
		yield return new WaitForSeconds(0.5f);

		// start the keypad animation
		foreach (Behaviour b in keypadShowBehaviours) {
			b.enabled = true;
		}
		
		// wait a tiny bit and enable the options root buttons and UI camera
		yield return new WaitForSeconds(0.75f);
		keypad.enabled = true;
		KeypadController.OnKeypadSequenceEntered += HandleKeypadControllerOnKeypadSequenceEntered;
        	KeypadController.OnKeypadReset += HandleKeypadControllerOnKeypadReset;
		uiCamera.enabled = true;
	}
	
	IEnumerator _BackFromKeypad() {
		keypad.enabled = false;
		keypad.ClearKeypad();
		
		KeypadController.OnKeypadSequenceEntered -= HandleKeypadControllerOnKeypadSequenceEntered;
		KeypadController.OnKeypadReset -= HandleKeypadControllerOnKeypadReset;
		
		foreach (Behaviour b in keypadHideBehaviours) {
			b.enabled = true;
		}

		// wait a bit and bring the main menu back
		yield return new WaitForSeconds(0.5f);

		foreach (Behaviour b in optionsMenuShowBehaviours) {
			b.enabled = true;
		}

		state = State.Options;

		// wait a tiny bit and enable the main menu buttons and UI camera
		yield return new WaitForSeconds(0.75f);
		EnableColliders(optionsRoot, true);
		uiCamera.enabled = true;
	}

	private void HandleKeypadControllerOnKeypadReset (KeypadController keypad)
	{
		Back();
	}

	private void HandleKeypadControllerOnKeypadSequenceEntered (KeypadController keypad, string sequence)
	{
		keypad.ClearKeypad();

		if (sequence == "246551937") {
			keypad.enabled = false;
			KeypadController.OnKeypadSequenceEntered -= HandleKeypadControllerOnKeypadSequenceEntered;
			KeypadController.OnKeypadReset -= HandleKeypadControllerOnKeypadReset;
			this.PlayHavenMenu();
		}
	}
	
	public void PlayHavenMenu() {
		state = State.PlayHaven;
		uiCamera.enabled = false;
		
		StartCoroutine(_PlayHavenMenu());
	}
	
	IEnumerator _PlayHavenMenu() {
		foreach (Behaviour b in keypadHideBehaviours) {
			b.enabled = true;
		}
		
		// wait a bit and bring the main menu back
		yield return new WaitForSeconds(0.5f);
		
		foreach (Behaviour b in playhavenShowBehaviours) {
			b.enabled = true;
		}
		
		// wait a tiny bit and enable the main menu buttons and UI camera
		yield return new WaitForSeconds(0.75f);
		EnableColliders(playHavenRoot, true);
		EnableColliders(playHavenBackRoot, true);
		uiCamera.enabled = true;
	}
	
	IEnumerator _BackFromPlayHavenMenu() {
		EnableColliders(playHavenRoot, false);
		
		foreach (Behaviour b in playhavenHideBehaviours) {
			b.enabled = true;
		}
		
		// wait a bit and bring the main menu back
		yield return new WaitForSeconds(0.5f);
		
		foreach (Behaviour b in mainMenuShowBehaviours) {
			b.enabled = true;
		}
		
		// wait a tiny bit and enable the main menu buttons and UI camera
		yield return new WaitForSeconds(0.75f);
		EnableColliders(mainRoot, true);
		uiCamera.enabled = true;
	}
	
	public void LoadPlayHaven() {
		state = State.Loading;
		StartCoroutine(_LoadPlayHaven());
	}
	
	IEnumerator _LoadPlayHaven() {
		loadingLabel.text = "LOADING";
		uiCamera.enabled = false;
	
		// disable all the buttons on the main root
		EnableColliders(playHavenRoot, false);
				
		// hide the main menu to the right
		foreach (Behaviour b in playhavenHideBehaviours) {
			b.enabled = true;
		}
		
		// wait a bit
		yield return new WaitForSeconds(0.5f);

		// show the loading root and labels
		foreach (Behaviour b in loadingShowBehaviours) {
			b.enabled = true;
		}

		yield return new WaitForSeconds(2);
		
		// load the playhaven scene
		AssetBundleManager abm = AssetBundleManager.Instance;
		if (abm != null) {
			yield return new WaitForSeconds(1);
			abm.OnAssetLoadStarted += HandleAbmOnAssetLoadStarted;
			yield return StartCoroutine(abm.LoadAsset("playhaven"));
			www = null;
			yield return new WaitForSeconds(1);
			Application.LoadLevel("playhaven");
		}
		else if (Debug.isDebugBuild) {
			Debug.LogError("Asset bundle manager not found, so not able to load PlayHaven scene");
		}
	}
}
