using System;
using strange.extensions.signal.impl;

/// <summary>
/// Asks for a saved image (its path) to be copied to the device's photo album; the callback gets
/// whether it was saved.
/// </summary>
public class SaveImageSignal : Signal<string, Action<bool>>
{
}
