/// <summary>
/// Raised by a Circuit each time its state flips.
/// </summary>
public delegate void SwitchHandler();
