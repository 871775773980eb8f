/*
 * Loads the show-thumbpads preference into the checkbox at start, tracks changes, and saves them
 * when disabled.
 */
using UnityEngine;

[RequireComponent(typeof(UICheckbox))]
public class CheckboxShowThumbpads : MonoBehaviour
{
    private UICheckbox checkbox;

    private bool isChecked = false;

    private void Awake()
    {
        this.checkbox = GetComponent<UICheckbox>();
    }

    private void Start()
    {
        int value = PlayerPrefs.GetInt("show-thumbpads", 1);
        this.checkbox.isChecked = this.isChecked = (value == 1);
    }

    private void OnActivate(bool isChecked)
    {
        this.isChecked = isChecked;
    }

    private void OnDisable()
    {
        // Stored as 1 or 0 and saved at once; a missing key reads as 1, which shows checked.
        PlayerPrefs.SetInt("show-thumbpads", (isChecked ? 1 : 0));
        PlayerPrefs.Save();

        if (Debug.isDebugBuild)
        {
            Debug.Log("show-thumbpads: " + isChecked);
        }
    }
}
