/*
 * Declares a strange signal that passes one FtueSubStep to its listeners.
 */
using Game.FTUE;
using strange.extensions.signal.impl;

public class FTUEGuideSignal : Signal<FtueSubStep>
{
}
