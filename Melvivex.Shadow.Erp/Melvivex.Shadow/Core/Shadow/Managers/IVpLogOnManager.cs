/*
 * Adds connection state, a change event for it and a company-switch flag to ILogOnManager's
 * Execute shape, without inheriting ILogOnManager.
 */
using System;

namespace Melvivex.Shadow.Core.Shadow.Managers
{
    public interface IVpLogOnManager
    {
        void Execute(bool switchingMelvivexCompany);
        bool IsConnected { get; }
        event EventHandler OnConnectedChanged;
        bool IsChangingCompanies { get; }
    }
}
