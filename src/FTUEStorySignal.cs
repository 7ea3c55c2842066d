/*
 * Signal carrying one FtueStoryStep, which IntroSceneManager dispatches at story points.
 */
using strange.extensions.signal.impl;
using Game.FTUE;

public class FTUEStorySignal : Signal<FtueStoryStep>
{
}
