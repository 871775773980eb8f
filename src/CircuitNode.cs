/*
 * Base class for switches, switch groups and devices attached to a Circuit. PairNode attaches the
 * node to a circuit's SwitchC event or detaches it, and caches a child light for status display.
 * Each circuit change then calls Toggle, which by default recolours the node from the circuit's
 * state.
 */
using UnityEngine;

public abstract class CircuitNode : MonoBehaviour
{
    #region public: fields, enums
    public bool overrideMaterialColors = false;
    public Color stateOff, stateOn;

    public enum NodeType
    {
        Switch,
        SwitchGroup,
        Device
    }
    #endregion

    #region private: fields
    protected NodeType type;
    protected Circuit circuit;
    protected Light stateLight;
    protected AudioSource stateAudio;
    #endregion

    #region public: interface
    public NodeType Type { get { return type; } }
    public virtual bool IsOn
    {
        get
        {
            // A node with no paired circuit reports itself as on.
            if (circuit != null)
                return circuit.IsOn;
            else
                return true;
        }
    }

    public virtual void PairNode(Circuit circuit, bool state)
    {
        // GetComponentInChildren also searches this object, so a light on the node itself counts.
        stateLight = GetComponentInChildren<Light>();
        stateAudio = GetComponentInChildren<AudioSource>();

        if (state)
        {
            this.circuit = circuit;
            circuit.SwitchC += Toggle;
        }
        else
        {
            this.circuit = null;
            circuit.SwitchC -= Toggle;
        }

        UpdateAppearance();
    }

    public virtual void Toggle()
    {
        UpdateAppearance();
    }
    #endregion

    #region private: helpers
    protected virtual void UpdateAppearance()
    {
        Color newColor = IsOn ? stateOn : stateOff;

        if (renderer)
        {
            // Reading renderer.material gives this object its own material copy, so other objects
            // that share the material keep their colour.
            renderer.material.color = newColor;
        }

        if (stateLight)
        {
            stateLight.color = newColor;
        }
    }
    #endregion
}
