/*
 * Circuit node for powered objects. On each circuit change it passes the circuit's new state to
 * Trigger, the hook that subclasses override, and then recolours.
 */
using UnityEngine;

public class Device : CircuitNode
{
    protected virtual void Awake()
    {
        type = NodeType.Device;
    }

    void Reset()
    {
        // Reset runs when the component is added or reset in the editor and sets the default
        // colours.
        stateOn = Color.blue;
        stateOff = Color.gray;
    }

    public override void Toggle()
    {
        Trigger(circuit.IsOn);

        base.Toggle();
    }

    /// <summary>
    /// This is called when the device is turned on or off. Override this in a derived class to implement device defined behavior
    /// Use the state argument to perform behaviors on the device.
    /// </summary>
    /// <param name='state'>
    /// State.
    /// </param>
    protected virtual void Trigger(bool state) { }
}
