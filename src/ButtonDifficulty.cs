using System;
using UnityEngine;

public class ButtonDifficulty : MonoBehaviour
{
    public enum Direction { Forward, Backward };

    public ButtonDifficulty.Direction direction;

    public UILabel difficultyValueLabel;

    private static int d = -1;

    private void OnEnable()
    {
        if (ButtonDifficulty.d == -1)
        {
            d = PlayerPrefs.GetInt("difficulty", 1);
        }

        this.difficultyValueLabel.text = ((Player.Difficulty)d).ToString().ToUpper();
    }
    
    private void OnPress(bool isPressed)
    {
        if (!isPressed)
        {
            int length = Enum.GetValues(typeof(Player.Difficulty)).Length;

            switch (this.direction)
            {
                case Direction.Forward:
                    d = ++d % length;
                    break;
                case Direction.Backward:
                    d--;
                    if (d < 0)
                    {
                        d = length - 1;
                    }
                    break;
            }

            PlayerPrefs.SetInt("difficulty", d);
            this.difficultyValueLabel.text = ((Player.Difficulty)d).ToString().ToUpper();
        }
    }
}
