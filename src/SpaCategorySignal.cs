/*
 * Signal that carries a single SpaCategory value to its listeners.
 */
using strange.extensions.signal.impl;

public class SpaCategorySignal : Signal<SpaCategory>
{
}
