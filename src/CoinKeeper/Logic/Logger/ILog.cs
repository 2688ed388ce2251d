/*
 * Logging contract with trace, debug, error and fatal entry points, plus GetLog to read back
 * collected output.
 */
using System;

namespace CoinKeeper.Logic.Logger
{
    public interface ILog
    {
        void Trace();

        void Debug(string text = "", params object[] opt);

        void Error(string text = "", params object[] opt);

        void Fatal(Exception ex);

        string GetLog();
    }
}
