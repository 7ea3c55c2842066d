/*
 * Declares a StrangeIoC signal carrying a SpaCategory; the spa tools dispatch it when a step
 * finishes.
 */
using strange.extensions.signal.impl;

public class SpaNextSignal : Signal<SpaCategory> { }
