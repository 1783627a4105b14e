/*
 * Temporarily sets a log4net hierarchy logger to a given level and restores the previous level on
 * Dispose, for use in a using block. If the logger is not a hierarchy Logger, both the constructor
 * and Dispose do nothing.
 */
using System;

using log4net;
using log4net.Core;
using log4net.Repository.Hierarchy;

using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Edge
{
  public sealed class HierarchyLoggerLevelScope : IDisposable
  {
    private readonly Level _originalLevel;
    private readonly Logger _logger;
    
    public HierarchyLoggerLevelScope(string loggerName, Level level)
    {
      loggerName.RequireNotNullOrEmpty("loggerName");
      
      ILog logger = LogManager.GetLogger(loggerName);
      if (logger == null)
      {
        return;
      }

      _logger = logger.Logger as Logger;
      if (_logger != null)
      {
        // The level is captured before it is overwritten so that Dispose can put it back.
        _originalLevel = _logger.Level;
        _logger.Level = level;
      }
    }

    public void Dispose()
    {
      if (_logger != null)
      {
        _logger.Level = _originalLevel;
      }
    }
  }
}
