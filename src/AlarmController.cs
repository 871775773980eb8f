/*
 * Holds an alert level that Trigger raises one step at a time, up to High, and that falls one step
 * when its decay span runs out; HandleNotifyEnemies subscribers hear each change. Update runs only
 * from the first rise until the level returns to None. alarmTriggerTime anchors the clock: set on
 * the first rise, reset after each fall, zeroed by CancelAlarm.
 */
using UnityEngine;

public class AlarmController : MonoBehaviour
{
    public enum AlertLevel { None = 0, Low = 1, Medium = 2, High = 3 };

    public delegate void NotifyEnemies(AlertLevel alertLevel);
    public event NotifyEnemies HandleNotifyEnemies;
    
    public AlertLevel alertLevel;
    public float alarmDecayTime = 10.0f;
    float alarmTriggerTime;
    int alertLevelTimeRemaining;

    void Awake(){
        this.enabled = false;
    }

    void Update()
    {
        // Triggered at 5 with decay 10: level 1 decays at time 15, level 2 at 5+10*2 = 25. The
        // level drops on the first frame where the rounded value is 0 or below.
        alertLevelTimeRemaining = Mathf.CeilToInt(alarmTriggerTime + alarmDecayTime * (int)alertLevel - Time.time);

        print(alertLevelTimeRemaining);

        if (alertLevelTimeRemaining <= 0)
        {
            DecreaseLevel();
        }
    }

    public void Trigger()
    {
        if (alertLevel < AlertLevel.High)
        {
            ElevateLevel();
        }

        Debug.Log("Current Alert Level is " + alertLevel + ".");
    }

    private void ElevateLevel()
    {
        alertLevel += 1;

        // A rise during an active alarm keeps the anchor: triggered at 5 and again at 8, level 2
        // falls at 5+10*2 = 25.
        if (alarmTriggerTime == 0)
        {
            alarmTriggerTime = Time.time;
        }

        if (HandleNotifyEnemies != null)
        {
            HandleNotifyEnemies(alertLevel);
        }

        if (!this.enabled)
        {
            this.enabled = true;
        }    
    }

    private void DecreaseLevel()
    {
        if (alertLevel == AlertLevel.None)
        {
            Debug.LogWarning("Attempting to decrease Alert Level when already at None!");
            return;
        }

        alertLevel -= 1;

        if (HandleNotifyEnemies != null)
        {
            HandleNotifyEnemies(alertLevel);
        }

        if (alertLevel == AlertLevel.None)
        {
            CancelAlarm();
            return;
        }

        // Restart the clock: falling to level 1 at 25, it next falls at 25+10*1 = 35.
        alarmTriggerTime = Time.time;
    }

    public void CancelAlarm()
    {
        Debug.Log("Alarm Canceled");

        alarmTriggerTime = 0;
        this.enabled = false;
    }

}
