using System;
using UnityEngine;

/// <summary>
/// Steps the saved difficulty forward or backward through the difficulty enum on release. It wraps
/// at both ends and shows the new name in the label.
/// </summary>
public class ButtonDifficulty : MonoBehaviour
{
    public enum Direction { Forward, Backward };

    public ButtonDifficulty.Direction direction;

    public UILabel difficultyValueLabel;

    /// <summary>
    /// Shared by every instance, so the forward and back buttons move one value; -1 means it is not
    /// yet loaded from PlayerPrefs.
    /// </summary>
    private static int difficulty = -1;

    private void OnEnable()
    {
        if (ButtonDifficulty.difficulty == -1)
        {
            difficulty = PlayerPrefs.GetInt("difficulty", (int)Player.Difficulty.Normal);
        }

        this.difficultyValueLabel.text = ((Player.Difficulty)difficulty).ToString().ToUpper();
    }
    
    private void OnPress(bool isPressed)
    {
        if (!isPressed)
        {
            int length = Enum.GetValues(typeof(Player.Difficulty)).Length;

            switch (this.direction)
            {
                case Direction.Forward:
                    // Forward wraps by modulo: with three values, 2 becomes 3 and then 0.
                    difficulty = ++difficulty % length;
                    break;
                case Direction.Backward:
                    difficulty--;
                    if (difficulty < 0)
                    {
                        difficulty = length - 1;
                    }
                    break;
            }

            PlayerPrefs.SetInt("difficulty", difficulty);
            this.difficultyValueLabel.text = ((Player.Difficulty)difficulty).ToString().ToUpper();
        }
    }
}
