using UnityEngine;

/// <summary>
/// Text field edited through the mobile touch screen keyboard
/// </summary>
public class Textfield : MonoBehaviour {
		
		public delegate void TextfieldHandler(string value);
		public event TextfieldHandler OnTextfieldChanged;
		public UILabel labelWithText;
        public TouchScreenKeyboard touchScreenKeyboard;
		
		private void Awake() 
		{
			// These are static settings. They apply to every keyboard opened afterwards and allow
			// landscape orientations only.
			TouchScreenKeyboard.autorotateToLandscapeLeft = true;
			TouchScreenKeyboard.autorotateToLandscapeRight = true;
			TouchScreenKeyboard.autorotateToPortrait = false;
			TouchScreenKeyboard.autorotateToPortraitUpsideDown = false;
		}
		
		// called by NGUI
		// somehow the mobile keyboard doesnt work while subscribed to the UIButtonMessage for OnClick events
		// so using OnPress manually here since it gets called
		private void OnPress(bool isPressed) 
		{
			// The null check stops a second press from opening another keyboard while one is
			// active.
			if(isPressed && touchScreenKeyboard == null)
			{
                touchScreenKeyboard = TouchScreenKeyboard.Open(labelWithText.text);
			}
		}
		
		// poll the keyboard
		private void Update() 
		{
            if (touchScreenKeyboard != null)
            {
				// The label mirrors the keyboard text every frame. The change event fires only
				// once, when the keyboard reports done.
				labelWithText.text = touchScreenKeyboard.text;
                if (touchScreenKeyboard.done)
                {
                    // Cleared before the event is raised, so a handler or the next press can open
                    // a fresh keyboard.
                    touchScreenKeyboard = null;
					if(OnTextfieldChanged != null)
						OnTextfieldChanged(labelWithText.text);
                }
            }
		}
		
}
