/*
 * Hands out log4net loggers for a type through the ILogManager interface.
 */
using System;
using log4net;

namespace RalveVio.Core.Log
{
    public class LogManager : ILogManager
    {
        public ILog GetLogger(Type type)
        {
            return log4net.LogManager.GetLogger(type);
        }
    }
}
