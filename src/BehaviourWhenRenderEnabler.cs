/*
 * Start sets each listed behaviour's initial state. Unity's visibility callbacks for this object's
 * renderer then switch behaviours on and off according to each Setting's mode.
 */
using UnityEngine;

/// <summary>
/// Behaviour when render enabler.
/// This component turns on/off a behaviour when a gameobject becomes visible or invisible (ie. being rendered or not)
/// Meant to conserve CPU cycles on objects that are not within the camera's view.
/// </summary>
public class BehaviourWhenRenderEnabler : MonoBehaviour
{
    public Setting[] settings;

    [System.Serializable]
    public class Setting
    {
        public Behaviour behaviour;
        public Mode mode = Mode.Default;
        public bool disableOnStart = true;
        [HideInInspector]
        public bool gotTurnedOn = false;

        public Setting()
        {
            disableOnStart = true;
        }
    }

    /// <summary>
    /// Default: on when visible, off when invisible. OnAndStayOn: turned on when visible, never
    /// off. OnThenStayOff: on only the first time it becomes visible, then off when invisible, and
    /// it stays off. TurnOffOnly: only ever turned off. Disabled: neither callback touches it.
    /// </summary>
    public enum Mode
    { 
        Default = 0,
		OnAndStayOn = 1,
        OnThenStayOff = 2,
        TurnOffOnly = 3,

        Disabled = 20
    }

    void Start()
    {
        for (int i = 0; i < settings.Length; i++)
        {
			Setting oSetting = settings[i];
            // Null entries and missing behaviours are skipped; otherwise enabled becomes the
            // opposite of disableOnStart.
            if (oSetting != null && oSetting.behaviour != null && oSetting.behaviour.gameObject != null)
				oSetting.behaviour.enabled = (oSetting.disableOnStart) ? false : true;
        }
    }

    void OnBecameVisible()
    {
        foreach (Setting oSetting in settings)
        {
            if (oSetting == null) continue;
            switch (oSetting.mode)
            {
				case Mode.Default:
				case Mode.OnAndStayOn:
					if (oSetting.behaviour != null && 
                        oSetting.behaviour.gameObject != null)
					{
						oSetting.behaviour.enabled = true;
					}
					break;
                case Mode.OnThenStayOff:
                    if (!oSetting.gotTurnedOn)
                    {
                        if (oSetting.behaviour != null && oSetting.behaviour.gameObject != null)
                        {
                            oSetting.behaviour.enabled = true;
                        }
                        // Set even when the behaviour is missing, so a later visibility change
                        // never retries.
                        oSetting.gotTurnedOn = true;
                    }
                    break;
            }
        }
    }

    void OnBecameInvisible()
    {
        foreach (Setting oSetting in settings)
        {
            if (oSetting == null) continue;
            switch (oSetting.mode)
            {
				case Mode.Default:
				case Mode.OnThenStayOff:
                case Mode.TurnOffOnly:
                    if (oSetting.behaviour != null && 
                        oSetting.behaviour.gameObject != null)
                    {
                        oSetting.behaviour.enabled = false;
                    }
                    break;
            }
        }
    }
}
