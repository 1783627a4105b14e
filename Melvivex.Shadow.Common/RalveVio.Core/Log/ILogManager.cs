using System;
using log4net;

namespace RalveVio.Core.Log
{
    /// <summary>
    /// Hands out log4net loggers, so classes get them through the container.
    /// </summary>
    public interface ILogManager
    {
        ILog GetLogger(Type type);
    }
}
