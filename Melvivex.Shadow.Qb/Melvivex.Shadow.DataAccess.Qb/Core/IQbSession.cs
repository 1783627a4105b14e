using System;

namespace Melvivex.Shadow.DataAccess.Qb.Core
{
    /// <summary>
    /// A session with one QuickBooks company file.
    /// </summary>
    public interface IQbSession : IDisposable
    {
        QbSessionStatus Status { get; }

        string Path { get; }

        void Connect();

        IQbCommand CreateCommand();
    }
}
