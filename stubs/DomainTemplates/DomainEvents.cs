// Stand-in for the configurator's domain templates library: in-process domain events.
namespace DomainTemplates
{
    /// <summary>
    /// Handlers registered per event type; Raise calls them at once on the raising thread.
    /// </summary>
    public static class DomainEvents
    {
        private static readonly object Sync = new object();
        private static readonly List<Delegate> Handlers = new List<Delegate>();

        /// <summary>
        /// Disposing the result removes the handler.
        /// </summary>
        public static IDisposable RegisterHandler<T>(Action<T> handler)
        {
            lock (Sync)
            {
                Handlers.Add(handler);
            }

            return new Registration(() =>
            {
                lock (Sync)
                {
                    Handlers.Remove(handler);
                }
            });
        }

        /// <summary>
        /// Calls, in registration order, every handler that takes a T.
        /// </summary>
        public static void Raise<T>(T domainEvent)
        {
            Action<T>[] handlers;
            lock (Sync)
            {
                handlers = Handlers.OfType<Action<T>>().ToArray();
            }

            foreach (var handler in handlers)
            {
                handler(domainEvent);
            }
        }

        /// <summary>
        /// One registration standing for two: disposing it disposes both.
        /// </summary>
        public static IDisposable Union(this IDisposable first, IDisposable second)
        {
            return new Registration(() =>
            {
                first.Dispose();
                second.Dispose();
            });
        }

        private sealed class Registration : IDisposable
        {
            private Action _dispose;

            public Registration(Action dispose)
            {
                _dispose = dispose;
            }

            public void Dispose()
            {
                _dispose?.Invoke();
                _dispose = null;
            }
        }
    }
}
