// Stands in for the StrangeIoC namespaces that src imports but takes no type from (injector.api, mediation,
// context, command.impl): each holds one of the library's types there, empty, so the `using` lines resolve.
// The global [Inject] of src/Inject.cs is the one used; none is defined here.
namespace strange.extensions.injector.api
{
    public interface IInjectionBinder { }
}

namespace strange.extensions.mediation.api
{
    public interface IView { }
}

namespace strange.extensions.mediation.impl
{
    public class MediationBinder { }
}

namespace strange.extensions.context.api
{
    public interface IContext { }
}

namespace strange.extensions.context.impl
{
    public class CrossContext { }
}

namespace strange.extensions.command.impl
{
    public class CommandBinder { }
}
