using UnityEngine;
using System.Collections;

/// <summary>
/// The in-game HUD: splat lines, the code keypad, and the mission brief, fail, completed and pause
/// panels. Panels are shown and hidden with SetActiveRecursively; ButtonDismiss sends their dismiss
/// messages (DismissMissionBrief, DismissMissionFail, DismissMissionCompleted, DismissPause).
/// </summary>
public class HUDController : MonoBehaviour
{
	public UILabel splatLabel;
	public GameObject keypadRoot;
	public KeypadController keypad;
	public GameObject missionBriefRoot;
	public UILabel missionBriefLabel;
	public GameObject missionFailRoot;
	public GameObject missionCompletedRoot;
	public UILabel missionCompletedLabel;
	public GameObject pauseRoot;

	private static HUDController instance;
	private float splatHideTime = float.MaxValue;
	private string keypadCode;
	private GameObject keypadListener;
	private string nextMission;
	private bool nextFromAssetBundle;

	/// <summary> The scene's HUDController, or null. </summary>
	public static HUDController Instance
	{
		get
		{
			if (!instance)
				instance = FindObjectOfType(typeof(HUDController)) as HUDController;
			return instance;
		}
	}

	void Awake()
	{
		instance = this;

		Show(splatLabel ? splatLabel.gameObject : null, false);
		Show(keypadRoot, false);
		Show(missionBriefRoot, false);
		Show(missionFailRoot, false);
		Show(missionCompletedRoot, false);
		Show(pauseRoot, false);

		KeypadController.OnKeypadSequenceEntered += HandleKeypadControllerOnKeypadSequenceEntered;
		KeypadController.OnKeypadReset += HandleKeypadControllerOnKeypadReset;
	}

	void OnDestroy()
	{
		KeypadController.OnKeypadSequenceEntered -= HandleKeypadControllerOnKeypadSequenceEntered;
		KeypadController.OnKeypadReset -= HandleKeypadControllerOnKeypadReset;
	}

	void Update()
	{
		if (Time.time >= splatHideTime)
		{
			splatHideTime = float.MaxValue;
			Show(splatLabel.gameObject, false);
		}
	}

	private void Show(GameObject root, bool show)
	{
		if (root)
			root.SetActiveRecursively(show);
	}

	/// <summary> Shows a line for that many seconds; keep leaves it up. </summary>
	public void Splat(string text, float seconds, bool keep = false)
	{
		splatLabel.text = text;
		Show(splatLabel.gameObject, true);
		splatHideTime = keep ? float.MaxValue : Time.time + seconds;
	}

	/// <summary>
	/// Shows the keypad. The listener gets "OnKeypadSequenceCorrect" (and the keypad hides) when the code
	/// is entered, else "OnKeypadSequenceIncorrect".
	/// </summary>
	public void ShowKeypad(string code, GameObject listener)
	{
		keypadCode = code;
		keypadListener = listener;
		keypad.ClearKeypad();
		keypad.enabled = true;
		Show(keypadRoot, true);
	}

	private void HideKeypad()
	{
		keypad.enabled = false;
		Show(keypadRoot, false);
	}

	private void HandleKeypadControllerOnKeypadSequenceEntered(KeypadController entered, string sequence)
	{
		if (entered != keypad)
			return;

		keypad.ClearKeypad();
		if (sequence == keypadCode)
		{
			HideKeypad();
			keypadListener.SendMessage("OnKeypadSequenceCorrect");
		}
		else
			keypadListener.SendMessage("OnKeypadSequenceIncorrect");
	}

	private void HandleKeypadControllerOnKeypadReset(KeypadController reset)
	{
		if (reset == keypad)
			HideKeypad();
	}

	public void ShowMissionBrief()
	{
		missionBriefLabel.text = MissionController.Instance.currentMisson;
		Show(missionBriefRoot, true);
	}

	public void DismissMissionBrief()
	{
		Show(missionBriefRoot, false);
	}

	public void ShowMissionFail()
	{
		Show(missionFailRoot, true);
	}

	public void DismissMissionFail()
	{
		Show(missionFailRoot, false);
		Application.LoadLevel("menu");
	}

	/// <summary> Shows the mission's score; its dismissal loads the next mission. </summary>
	public void ShowMissionCompleted(string currentMission, string nextMission, bool fromAssetBundle)
	{
		this.nextMission = nextMission;
		nextFromAssetBundle = fromAssetBundle;

		MissionController mc = MissionController.Instance;
		missionCompletedLabel.text = string.Format(
			"{0}\nKILLS {1}/{2}\nPICKUPS {3}/{4}\nHEADS {5}\nPOINTS {6}\nVITALITY BONUS {7}\nDIFFICULTY BONUS {8}",
			currentMission, mc.Kills, mc.TotalEnemies, mc.Pickups, mc.TotalPickups, mc.Heads, mc.Points,
			mc.PointsVitalityBonus, mc.PointsDifficultyBonus);
		Show(missionCompletedRoot, true);
	}

	public void DismissMissionCompleted()
	{
		Show(missionCompletedRoot, false);
		StartCoroutine(LoadNextMission());
	}

	private IEnumerator LoadNextMission()
	{
		if (nextFromAssetBundle)
		{
			AssetBundleManager abm = AssetBundleManager.Instance;
			if (abm == null)
			{
				Debug.LogError("Asset bundle manager not found, so not able to load next scene");
				yield break;
			}
			yield return StartCoroutine(abm.LoadAsset("levelpack1"));
		}
		Application.LoadLevel(nextMission);
	}

	/// <summary> Stops game time and shows the pause panel until it is dismissed. </summary>
	public void Pause()
	{
		Time.timeScale = 0;
		Show(pauseRoot, true);
	}

	public void DismissPause()
	{
		Time.timeScale = 1;
		Show(pauseRoot, false);
	}

	/// <summary> Moves the player's Armory to its next weapon. </summary>
	public void CycleWeaponForward()
	{
		Player player = Player.Instance;
		if (player)
			player.GetComponent<Armory>().CycleWeaponForward();
	}
}
