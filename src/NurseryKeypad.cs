/*
 * Turns a floor switch into a code puzzle. After the player stands in the trigger for
 * timeToWaitForTrigger seconds, the HUD shows a keypad with the three-digit code taken from the
 * digit signs, and a correct entry runs Switch.TriggerSwitch. miniGameInProgress stops the keypad
 * from reopening on every physics frame while the player stays.
 */
using UnityEngine;

public class NurseryKeypad : Switch{

	public DigitSign[] digits;
	private HUDController hud;
	
	private bool miniGameInProgress;
	string code;
	protected override void Awake()
	{
		base.Awake();
		hud = FindObjectOfType(typeof(HUDController)) as HUDController;
	}
	
	void Start()
	{
		// Joins the three signs' digits, so 4, 0 and 7 give "407"; digits must hold at least three
		// entries.
		code = string.Format("{0}{1}{2}", digits[0].Digit, digits[1].Digit, digits[2].Digit);
	}
	
	protected override void OnTriggerEnter(Collider other)
	{
		if (!triggered && other.gameObject.tag == "Player") {
			triggerEnterTime = Time.time;
			// Start timer noise
			if (disarmStartAudioSource) {
				disarmStartAudioSource.Play();
			}
		}
	}
	
	protected override void OnTriggerStay(Collider other)
	{
		if (other.gameObject.tag == "Player") {
			float timeElapsedWhileStaying = Time.time - triggerEnterTime;
			// With the default 2 s wait, entering at t=10 opens the keypad on the first stay frame
			// at t>=12.
			if (!miniGameInProgress && !triggered && timeElapsedWhileStaying >= timeToWaitForTrigger) {
				if (disarmStartAudioSource) {
					disarmStartAudioSource.Stop();
				}
				EnableKeypad();
			}
		}
	}
	
	protected override void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Player") {
			// Stop timer noise
			if (disarmStartAudioSource) {
				disarmStartAudioSource.Stop();
			}
			miniGameInProgress = false;
		}
	}
	
	
	private void EnableKeypad()
	{
		miniGameInProgress = true;
		hud.ShowKeypad(code, gameObject);
	}

	private void OnKeypadSequenceCorrect()
	{
		if (!oneTimeUse) {
			triggered = false;
		}
		TriggerSwitch();
		// TriggerSwitch has set triggered, so OnTriggerStay won't reopen the keypad.
		miniGameInProgress = false;
		if (disarmCompleteAudioSource) {
			disarmCompleteAudioSource.Play();
		}
	}
	
	private void OnKeypadSequenceIncorrect()
	{
	}
}
