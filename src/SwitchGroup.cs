/*
 * Puts a circuit behind several switches. Pairing finds the Switch components below this object
 * and pairs them to the same circuit. Notify toggles the circuit and raises SwitchG only when
 * every switch reports IsOn.
 */
using UnityEngine;

public class SwitchGroup : CircuitNode
{
    public event SwitchGroupHandler SwitchG;

    private Switch[] switches;
    private bool allActive;

    #region engine
    private void Awake()
    {
        type = NodeType.SwitchGroup;
    }
    #endregion

    #region interface
    public override void PairNode(Circuit circuit, bool state)
    {
        base.PairNode(circuit, state);

        switches = GetComponentsInChildren<Switch>();

        foreach (Switch s in switches)
            s.PairSwitch(this, circuit, state);
    }

    public void Notify(Switch s)
    {
        allActive = true;
        foreach (Switch member in switches)
        {
            if (!member.IsOn)
                allActive = false;
        }

        // Switch.IsOn is also true whenever the circuit is on, so a Notify while the circuit is
        // powered toggles it off.
        if (allActive)
        {
            circuit.Toggle();
            if (SwitchG != null) SwitchG(allActive);
        }
    }
    #endregion
}
