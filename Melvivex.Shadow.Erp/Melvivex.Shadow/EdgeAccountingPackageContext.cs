/*
 * Holds the process-wide accounting package context. Instance is created lazily as an
 * implementation backed by user settings and can be replaced through its setter. That
 * implementation reads each value from the AccountingPackageConfig dictionary and returns null or
 * 0 when a key is absent. Each setter validates its input, writes the dictionary, and saves the
 * settings immediately.
 */
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow
{
  public abstract class EdgeAccountingPackageContext : IEdgeAccountingPackageContext
  {
    private static EdgeAccountingPackageContext _instance;

    public static EdgeAccountingPackageContext Instance
    {
      // The first read creates the default implementation. An assignment replaces it for later
      // readers, but objects that already captured the old instance keep it.
      get { return _instance ?? (_instance = new UserSettingsAccountingPackageContext()); }
      set { _instance = value; }
    }

    public abstract string DbCompanyName { get; }
    public abstract string DeviceId { get; }
    public abstract int DbCompanyId { get; }
    public abstract string SqlDialect { get; }
    public abstract string SystemDsn { get; }

    public abstract void SetSqlDialect(string dialect);
    public abstract void SetSystemDsn(string systemDsn);
    public abstract void SetOrganization(string name, int id);
  }

  internal class UserSettingsAccountingPackageContext : EdgeAccountingPackageContext
  {
    public UserSettingsAccountingPackageContext()
    {
    }

    public override string DeviceId
    {
      get
      {
        object id;
        // A missing key leaves id null, so null is returned. A stored value that is not a string
        // makes the cast throw.
        _userSettings.AccountingPackageConfig.TryGetValue(SettingNames.DeviceId, out id);
        return (string)id;
      }
    }

    public override int DbCompanyId
    {
      get
      {        
        object id;

        // The value goes through ToString before int.Parse, so both the int written by
        // SetOrganization and a numeric string are accepted. A missing key yields 0, and
        // non-numeric text throws.
        return _userSettings.AccountingPackageConfig.TryGetValue(SettingNames.CompanyDbId, out id) ? int.Parse(id.ToString()) : default(int);
      }
    }

    public override string DbCompanyName
    {
      get
      {
        object sDbCompanyName;

        return _userSettings.AccountingPackageConfig.TryGetValue(SettingNames.CompanyDbName, out sDbCompanyName) ? sDbCompanyName.ToString() : null;
      }
    }

    public override string SqlDialect
    {
      get
      {
        object dialect;

        return _userSettings.AccountingPackageConfig.TryGetValue(SettingNames.SqlDialect, out dialect) ? dialect.ToString() : null;
      }
    }

    public override string SystemDsn
    {
      get
      {
        object dsn;

        return _userSettings.AccountingPackageConfig.TryGetValue(SettingNames.SystemDsn, out dsn) ? dsn.ToString() : null;
      }
    }

    public override void SetSqlDialect(string dialect)
    {
      dialect.RequireNotNullOrEmpty("dialect");

      _userSettings.AccountingPackageConfig[SettingNames.SqlDialect] = dialect;
      _userSettings.Save();
    }

    public override void SetSystemDsn(string systemDsn)
    {
      systemDsn.RequireNotNullOrEmpty("systemDsn");

      _userSettings.AccountingPackageConfig[SettingNames.SystemDsn] = systemDsn;
      _userSettings.Save();
    }

    public override void SetOrganization(string name, int id)
    {
      name.RequireNotNullOrEmpty("name");

      _userSettings.AccountingPackageConfig[SettingNames.CompanyDbName] = name;
      // The id is stored as an int and read back through ToString and parse in DbCompanyId.
      _userSettings.AccountingPackageConfig[SettingNames.CompanyDbId] = id;
      _userSettings.Save();
    }

    /// <summary>
    /// The settings are loaded when an instance is constructed, and every getter and setter works
    /// on this one object.
    /// </summary>
    private readonly UserSettings _userSettings = UserSettings.Initialize();

    private static class SettingNames
    {
      #region constants

      public const string CompanyDbId = "DbCompanyId";
      public const string CompanyDbName = "DbCompanyName";
      public const string SqlDialect = "SqlDialect";
      /// <summary>
      /// The stored key differs from the property name: the DSN is kept under "SystemOdbcDsn".
      /// </summary>
      public const string SystemDsn = "SystemOdbcDsn";
      public const string DeviceId = "DeviceId";

      #endregion
    }
  }
}
