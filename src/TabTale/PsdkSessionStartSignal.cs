/*
 * A parameterless signal that adds nothing to Signal; its separate type gives its listeners their
 * own channel.
 */
namespace TabTale
{
    public class PsdkSessionStartSignal : strange.extensions.signal.impl.Signal
    {
    }
}
