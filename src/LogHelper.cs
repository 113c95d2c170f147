/*
 * Exposes four static log channels backed by log4net loggers named LogError, LogInfo, LogPay and
 * LogDev. The static constructor resolves each logger once before any method runs. Each method
 * forwards the message to its logger, plus the exception when one is given. Error writes at Error
 * level, while Info, Pay and Dev all write at Info level and differ only by logger name. Where the
 * output goes depends on how the log4net configuration defines those names.
 */
using log4net;
using System;

namespace ParkConfig
{
    public class LogHelper
    {
        private static readonly log4net.ILog logError = null;

        private static readonly log4net.ILog logInfo = null;

        private static readonly log4net.ILog logPay = null;

        private static readonly log4net.ILog logDev = null;

        static object lockError = new object();

        static object lockInfo = new object();

        static object lockPay = new object();

        static object lockDev = new object();

        /// <summary>
        /// The runtime runs a static constructor once per type before first use. The null checks
        /// therefore pass on that single run, and every logger is set before Info, Error, Pay or
        /// Dev can read it.
        /// </summary>
        static LogHelper()
        {
            if (logError == null)
            {
                lock (lockError)
                {
                    if (logError == null)
                    {
                        logError = LogManager.GetLogger("LogError");
                    }

                }
            }

            if (logInfo == null)
            {
                lock (lockInfo)
                {
                    if (logInfo == null)
                    {
                        logInfo = LogManager.GetLogger("LogInfo");
                    }

                }
            }

            if (logPay == null)
            {
                lock (lockPay)
                {
                    if (logPay == null)
                    {
                        logPay = LogManager.GetLogger("LogPay");
                    }

                }
            }

            if (logDev == null)
            {
                lock (lockDev)
                {
                    if (logDev == null)
                    {
                        logDev = LogManager.GetLogger("LogDev");
                    }

                }
            }
        }

        public static void Info(object message, Exception ex = null)
        {
            // Passing ex selects the overload that also records the exception and its stack trace.
            if (ex == null)
            {
                logInfo.Info(message);
            }
            else
                logInfo.Info(message, ex);
        }

        public static void Error(object message, Exception ex = null)
        {
            if (ex == null)
            {
                logError.Error(message);
            }
            else
                logError.Error(message, ex);
        }

        public static void Pay(object message, Exception ex = null)
        {
            if (ex == null)
            {
                logPay.Info(message);
            }
            else
                logPay.Info(message, ex);
        }

        public static void Dev(object message, Exception ex = null)
        {
            if (ex == null)
            {
                logDev.Info(message);
            }
            else
                logDev.Info(message, ex);
        }
    }
}
