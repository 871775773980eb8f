/*
 * Raises the parent's AlarmController when a Player-tagged collider enters while its level is
 * below securityLevel, so this trigger lifts the alarm at most to that level.
 */
using UnityEngine;

public class AlarmTrigger : MonoBehaviour
{

    private AlarmController alarmController;
    public AlarmController.AlertLevel securityLevel = AlarmController.AlertLevel.Low;
    public bool onlyTriggerOnce;
    private bool triggered;

    void Awake()
    {
        alarmController = transform.parent.GetComponent<AlarmController>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
            if (!triggered)
                if (alarmController.alertLevel < securityLevel)
                {
                    alarmController.Trigger();

                    // Only a real raise uses up the single shot.
                    if (onlyTriggerOnce)
                    {
                        triggered = true;
                    }
                }
    }

}
