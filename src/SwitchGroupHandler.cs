/// <summary>
/// Raised by a SwitchGroup once all of its switches are on.
/// </summary>
public delegate void SwitchGroupHandler(bool allActive);
