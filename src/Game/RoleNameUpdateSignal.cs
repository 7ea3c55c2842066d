/*
 * Signal whose single string argument is the role's new name.
 */
namespace Game
{
    public class RoleNameUpdateSignal : strange.extensions.signal.impl.Signal<string>
    {
        public RoleNameUpdateSignal() : base()
        {
        }
    }
}
