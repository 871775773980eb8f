/*
 * Holds a circuit's on/off state and passes each change to its nodes. Start pairs every listed
 * CircuitNode, which subscribes that node's Toggle to SwitchC. Toggle flips the state, raises
 * SwitchC, then sends OnCircuitTurnedOn or OnCircuitTurnedOff as a message to nodes and
 * otherNodes, so plain GameObjects can react too.
 */
using UnityEngine;
using System.Collections.Generic;

public class Circuit : MonoBehaviour
{
    #region public: fields, events
    public List<CircuitNode> nodes = new List<CircuitNode>();
    public List<GameObject> otherNodes = new List<GameObject>();
    public string label;
    public bool startActive = false;

    public event SwitchHandler SwitchC;
    #endregion

    #region private: fields
    private bool on;
    #endregion

    #region engine
    void Awake()
    {
        if (label == null) label = "defalut circuit name";
    }

    // Use this for initialization
    void Start()
    {
        on = startActive;

        // Pairing runs after the state is set from startActive, so each node draws its first
        // appearance from the right state.
        foreach (CircuitNode node in nodes)
            node.PairNode(this, true);
    }
    #endregion

    #region public: interface
    /// <summary>
    /// Toggles the state of the circuit.
    /// </summary>
    /// <returns><c>true</c>, if the new state is on, <c>false</c> otherwise.</returns>
    public virtual bool Toggle()
    {
        on = !on;

        // The flag flips before subscribers run, so their IsOn reads already return the new state.
        if (SwitchC != null) SwitchC();

        string msg = on ? "OnCircuitTurnedOn" : "OnCircuitTurnedOff";

        foreach (CircuitNode node in nodes)
        {
            if (Debug.isDebugBuild) Debug.Log("circuit node: " + node.gameObject.name);

            node.gameObject.SendMessage(msg, SendMessageOptions.DontRequireReceiver);
        }
        foreach (GameObject n in otherNodes)
        {
            if (Debug.isDebugBuild) Debug.Log("other node: " + n.name);

            n.SendMessage(msg, SendMessageOptions.DontRequireReceiver);
        }

        return on;
    }

    public bool IsOn { get { return on; } }
    #endregion
}
