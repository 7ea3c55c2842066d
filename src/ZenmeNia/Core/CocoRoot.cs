using strange.extensions.injector.impl;

namespace ZenmeNia
{
    /// <summary>The app-wide bindings: what modules bind, views and models get injected from.</summary>
    public static class CocoRoot
    {
        public static readonly InjectionBinder Binder = new InjectionBinder();

        public static T GetInstance<T>(object name = null)
        {
            return Binder.GetInstance<T>(name);
        }

        public static void Inject(object target)
        {
            Binder.Inject(target);
        }
    }
}
