using System;
using UnityEngine;

public class ButtonGraphicsQuality : MonoBehaviour
{
    public enum Direction { Forward, Backward };

    public ButtonGraphicsQuality.Direction direction;

    public UILabel valueLabel;

    QualityManager qm;

    private static int q = -1;

    private void Awake()
    {
        this.qm = QualityManager.Instance;

        if (ButtonGraphicsQuality.q == -1)
        {
            q = (int)this.qm.CurrentGraphicSetting;
        }

        this.valueLabel.text = ((QualityManager.GraphicSetting)q).ToString().ToUpper();
    }
    
    private void OnPress(bool isPressed)
    {
        if (!isPressed)
        {
            int length = Enum.GetValues(typeof(QualityManager.GraphicSetting)).Length;

            switch (this.direction)
            {
                case Direction.Forward:
                    q = ++q % length;
                    break;
                case Direction.Backward:
                    q--;
                    if (q < 0)
                    {
                        q = length - 1;
                    }
                    break;
            }

            qm.ApplyGraphicSetting((QualityManager.GraphicSetting)q, false);
            this.valueLabel.text = ((QualityManager.GraphicSetting)q).ToString().ToUpper();
        }
    }
}
