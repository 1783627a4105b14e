using System;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using RalveVio.Core.VpAuth;
using Melvivex.Shadow.Client.Integration.Telemetry;
using Melvivex.Shadow.DataAccess.Qb.Core;

namespace Melvivex.Shadow.Client.Integration
{
  /// <summary>
  /// Session model that holds authenticated sessions for both MelviVex and QuickBooks
  /// </summary>
  public class UserSession
  {
    #region UserSession

    private readonly string _id;
    private readonly IVpSession _vpClientContext;
    private readonly IQbDataContext _qbClientContext;

    /// <summary>
    /// Instance constructor
    /// </summary>
    /// <param name="vpClientContext">MelviVex Session associated with this user session</param>
    /// <param name="qbClientContext">QuickBooks Session associated with this user session</param>
    public UserSession(IVpSession vpClientContext, IQbDataContext qbClientContext) {
        // Each session gets a fresh GUID, so two sessions over the same contexts still have
        // different Ids.
        _id = Guid.NewGuid().ToString();
        _vpClientContext = vpClientContext;
        _qbClientContext = qbClientContext;
    }
    #endregion

    #region properties

    /// <summary>
    /// id of the user session
    /// </summary>
    public string Id
    {
      get
      {
        return _id;
      }
    }
    /// <summary>
    /// Gets the authenticated and initialized MelviVex session
    /// </summary>
    public IVpSession MelvivexClientContext
    {
      get { return _vpClientContext; }
    }

    /// <summary>
    /// Gets the authenticated and initialized QuickBooks session
    /// </summary>
    public IQbDataContext QbClientContext
    {
      get { return _qbClientContext; }
    }

    /// <summary>
    /// Static, so the value is shared by every session rather than held per user.
    /// </summary>
    public static QuickBooksVersionInfo QuickBooksVersionInfo { get; set; }
      #endregion

    /// <summary>
    /// True only while both sides are live: the MelviVex context is connected and the QuickBooks
    /// session status is Open. This throws if QbClientContext or its Session is null.
    /// </summary>
    public bool IsOpen
    {
        get { return _vpClientContext.IsConnected && _qbClientContext.Session.Status == QbSessionStatus.Open; }
    }
  }
}
