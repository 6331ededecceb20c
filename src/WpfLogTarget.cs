/*
 * An NLog target that passes each event's level and formatted message to the public Log delegate;
 * the view models attach their handlers with +=. Log starts as a no-op, so events written before
 * anyone subscribes are dropped without error.
 */
using NLog;
using NLog.Common;
using NLog.Targets;
using System;

namespace Scada.WebEngine.DeploymentTool.Applications
{
    public class WpfLogTarget : Target
    {
        protected override void Write(AsyncLogEventInfo[] logEvents)
        {
            foreach (var asyncLogEvent in logEvents)
            {
                Write(asyncLogEvent);
            }
        }

        /// <summary>
        /// Calling the continuation with null tells NLog the write finished without error; it runs
        /// only after the synchronous write returns.
        /// </summary>
        protected override void Write(AsyncLogEventInfo logEvent)
        {
            Write(logEvent.LogEvent);
            logEvent.Continuation(null);
        }

        protected override void Write(LogEventInfo logEvent)
        {
            Log(logEvent.Level, logEvent.FormattedMessage);
        }

        public Action<LogLevel, string> Log = new Action<LogLevel, string>((logLevel, log) => { });
    }

}
