using UnityEngine;

/// <summary>
/// Sets its label from saved progress. On release, it starts play with the saved intro flag and
/// generation.
/// </summary>
public class ButtonPlay : MonoBehaviour
{
    public MenuController menuController;

    public UILabel buttonLabel;

    private int generation = 1;

    private bool showIntro = true;

    private void Awake()
    {
        var dm = DataManager.instance;
        if (dm != null)
        {
            this.generation = dm.GetInt("generation", 1);
            this.showIntro = dm.GetInt("showIntro", 1) > 0;
            
            int level = dm.GetInt("level", 1);
            int xp = dm.GetInt("xp", 0);
            // Any XP or a level above 1 counts as saved progress: level 1 with 0 XP shows NEW
            // GAME.
            buttonLabel.text = (xp > 0 || level > 1 ? "CONTINUE" : "NEW GAME");
        }
    }
    
    private void OnPress(bool isPressed)
    {
        if (!isPressed)
        {
            this.menuController.Play(this.showIntro, this.generation);
        }
    }
}
