/*
 * Sends an error to the trace listeners as the exception text, a newline, then the message.
 */
using System;
using System.Diagnostics;

namespace ReflectionStudio.Core.Events
{
    public static class Tracer
    {
        public static void Error(string message, Exception ex)
        {
            Trace.TraceError(ex + Environment.NewLine + message);
        }
    }
}
