/*
 * Player-operated circuit node. Standing in its trigger for timeToWaitForTrigger seconds triggers
 * it once, and leaving rearms it unless oneTimeUse is set. A standalone switch toggles its circuit
 * directly. A switch inside a SwitchGroup instead flips its own group state and asks the group to
 * check whether all members are on. Every trigger also raises the static OnSwitchToggled.
 */
using UnityEngine;

public class Switch : CircuitNode
{
    public delegate void SwitchHandler(Switch s, bool on);
    public static event SwitchHandler OnSwitchToggled;

    public AudioSource disarmStartAudioSource;
    public AudioSource disarmCompleteAudioSource;

    public bool oneTimeUse;
    public float timeToWaitForTrigger = 2.0f;
    protected float triggerEnterTime = 0.0f;
    private SwitchGroup switchGroup;
    private bool switchStateInGroup;
    protected bool triggered = false;
    private BounceAndRotate bounce;

    protected virtual void Awake()
    {
        type = NodeType.Switch;
        bounce = GetComponent<BounceAndRotate>();
    }

    void Reset()
    {
        stateOn = Color.green;
        stateOff = Color.red;
    }

    public void PairSwitch(SwitchGroup switchGroup, Circuit circuit, bool state)
    {
        PairNode(circuit, state);

        this.switchGroup = switchGroup;

        if (state)
        {
            switchGroup.SwitchG += HandleSwitchGroupSwitch;
        }
        else
        {
            switchGroup.SwitchG -= HandleSwitchGroupSwitch;
        }

        // Refreshes the appearance for the new pairing, because CircuitNode.Toggle only recolours.
        Toggle();
    }

    public void TriggerSwitch()
    {
        triggered = true;
        if (switchGroup != null)
        {
            switchStateInGroup = !switchStateInGroup;
            switchGroup.Notify(this);
            UpdateAppearance();
        }
        else
        {
            // Circuit.Toggle calls this switch's Toggle through SwitchC, so the appearance
            // refreshes without a call here.
            circuit.Toggle();
        }

        if (OnSwitchToggled != null) OnSwitchToggled(this, IsOn);
    }

    void HandleSwitchGroupSwitch(bool state)
    {
        Toggle();
    }
    
    protected virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // The entry time resets on every enter. Entering at t=5 with the default 2 s triggers
            // on the first stay frame at t>=7.
            triggerEnterTime = Time.time;
            // Start timer noise
            if (disarmStartAudioSource && !triggered)
            {
                disarmStartAudioSource.Play();
            }
        }
    }

    protected virtual void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            float timeElapsedWhileStaying = Time.time - triggerEnterTime;
            // triggered blocks repeats while the player stays, so each visit triggers at most
            // once.
            if (!triggered && timeElapsedWhileStaying >= timeToWaitForTrigger)
            {
                if (disarmCompleteAudioSource)
                {
                    disarmCompleteAudioSource.Play();
                }
                // Stop timer noise
                if (disarmStartAudioSource)
                {
                    disarmStartAudioSource.Stop();
                }
                TriggerSwitch();
            }
        }
    }

    protected virtual void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            if (!oneTimeUse)
            {
                triggered = false;
            }
            // Stop timer noise
            if (disarmStartAudioSource)
            {
                disarmStartAudioSource.Stop();
            }
        }
    }
    
    protected override void UpdateAppearance()
    {
        // Shows stateOff while IsOn is true and stateOn otherwise, and drives the bounce from the
        // same state.
        if (renderer) renderer.material.SetColor ("_TintColor", IsOn ? stateOff : stateOn);
        if (light) light.color = IsOn ? stateOff : stateOn;
        if (bounce) bounce.Toggle(IsOn);
    }

	/// <summary>
	/// True when the circuit is on (or none is paired) or this switch's group state is set.
	/// </summary>
	public bool IsOn { get { return base.IsOn || switchStateInGroup; } }
}
