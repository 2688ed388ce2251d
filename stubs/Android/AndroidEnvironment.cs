// Stands in for Xamarin's Android.Runtime.AndroidEnvironment: the hook for exceptions raised on the Java side.
using System;

namespace Android.Runtime
{
    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }

    /// <summary>
    /// There is no Java side here, so nothing raises this event; unhandled exceptions reach
    /// AppDomain.UnhandledException as usual.
    /// </summary>
    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;
    }
}
