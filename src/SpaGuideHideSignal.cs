/*
 * Declares an argument-free StrangeIoC signal that listeners can subscribe to and dispatch.
 */
using strange.extensions.signal.impl;

public class SpaGuideHideSignal : Signal { }
