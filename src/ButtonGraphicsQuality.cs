using System;
using UnityEngine;

/// <summary>
/// Cycles the graphics setting forward or backward on release, wrapping at both ends. It applies
/// the setting through the quality manager and shows its name.
/// </summary>
public class ButtonGraphicsQuality : MonoBehaviour
{
    public enum Direction { Forward, Backward };

    public ButtonGraphicsQuality.Direction direction;

    public UILabel valueLabel;

    QualityManager qm;

    /// <summary>
    /// Static and shared across instances. It is read from the quality manager only while still -1,
    /// so later Awakes keep the cycled value.
    /// </summary>
    private static int graphicSetting = -1;

    private void Awake()
    {
        this.qm = QualityManager.Instance;

        if (ButtonGraphicsQuality.graphicSetting == -1)
        {
            graphicSetting = (int)this.qm.CurrentGraphicSetting;
        }

        this.valueLabel.text = ((QualityManager.GraphicSetting)graphicSetting).ToString().ToUpper();
    }
    
    private void OnPress(bool isPressed)
    {
        if (!isPressed)
        {
            int length = Enum.GetValues(typeof(QualityManager.GraphicSetting)).Length;

            switch (this.direction)
            {
                case Direction.Forward:
                    graphicSetting = ++graphicSetting % length;
                    break;
                case Direction.Backward:
                    // Backward wraps below zero to the last index: with four values, 0 becomes 3.
                    graphicSetting--;
                    if (graphicSetting < 0)
                    {
                        graphicSetting = length - 1;
                    }
                    break;
            }

            qm.ApplyGraphicSetting((QualityManager.GraphicSetting)graphicSetting, false);
            this.valueLabel.text = ((QualityManager.GraphicSetting)graphicSetting).ToString().ToUpper();
        }
    }
}
