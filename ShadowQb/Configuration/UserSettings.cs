/*
 * Holds one user's sync settings and persists them as indented UTF-8 XML through
 * DataContractSerializer, in a file under the roaming application-data folder. The static Provider
 * starts as FileInitialize, which loads or creates a single cached Instance and fills in default
 * workflow selections. It then repoints Provider at that cached object, so later Initialize calls
 * never touch the disk. Defaults come from SetDefaultSettings, which runs both in the constructor
 * and before deserialization, so members missing from an older file keep their defaults. The
 * auto-sync and timestamp mutators write the whole object back through SaveAttempt, which logs
 * failures instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using Castle.Windsor;
using DORSANO.Shadow;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Core.Diagnostics;
using Melvivex.Shadow.Domain;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.AutoSyncSettings;
using RalveVio.Core;

namespace Melvivex.Shadow.Configuration
{
    /// <summary>
    /// The contract namespace must match the root element of existing files, or reading them fails
    /// with SerializationException and FileInitialize falls back to defaults. KnownType is needed
    /// because AccountingPackageConfig stores the company-file list as object, so the serializer
    /// cannot infer its runtime type.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/IX.Shadow")]
    [KnownType(typeof(List<CompanyFile>))]
    public class UserSettings : IUserSettings, IDateRangeSettings, IAutoSyncSettings, IEnabledAutoSyncSettings, ISyncTimestampSettings, IResponsibilitySettings
    {
        private const string SettingsFilename = "VpSyncUserSettings.xml";
        private const string SettingsPath = @"Melvivex\Config";
        private const int DefaultRecentUserCount = 5;
        private const int DefaultMaxInvoiceAgeDays = 7;
        private const int DefaultMaxBillAgeDays = 7;
        private const int DefaultMaxVendorGlInvoicedDays = 90;
        private const int DefaultMaxPaymentDays = 7;
        private const int DefaultMaxPaymentCommandDays = 7;
        private const int DefaultQuickBooksQueryChunkSize = 250;
        private const int DefaultDeduplicationPaddingDays = 15;
        private const bool DefaultAdvancedModeEnabled = false;
        private const bool DefaultHideExcludedItems = false;
        private const bool DefaultAutoSyncEnabled = true;

        /// <summary>
        /// Midnight: zero hours, minutes and seconds.
        /// </summary>
        private readonly TimeSpan _defaultAutoSyncTime = new TimeSpan(0, 0, 0);

        private Dictionary<string, object> _accountingPackageConfig;
        private int _recentUserCount;
        private int _maxBillAgeDays;
        private int _maxInvoiceAgeDays;
        private int _maxVendorGlInvoicedDays;
        private int _maxPaymentDays;
        private int _maxPaymentCommandDays;
        private int _quickBooksQueryChunkSize;
        private int _deduplicationPaddingDays;
        private bool _hideExcludedItems;

        /// <summary>
        /// The setter is public, so other code can replace this file-backed provider before the
        /// first Initialize call.
        /// </summary>
        static UserSettings()
        {
            Provider = FileInitialize;
        }

        /// <summary>
        /// Defaults are applied here for instances created in code. Deserialized instances get them
        /// through OnDeserializing instead.
        /// </summary>
        public UserSettings()
        {
            _accountingPackageConfig = new Dictionary<string, object>();
            SetDefaultSettings();
        }

        public static Func<UserSettings> Provider { get; set; }

        [DataMember]
        public virtual Dictionary<string, object> AccountingPackageConfig
        {
            get { return _accountingPackageConfig; }
            set { _accountingPackageConfig = value; }
        }

        [DataMember]
        public string DeviceId { get; set; }

        [DataMember]
        public string DeviceToken { get; set; }

        [DataMember]
        public int RecentUserCount
        {
            get { return _recentUserCount; }
            set { _recentUserCount = value; }
        }

        [DataMember]
        public string[] RecentUsers { get; set; }

        [DataMember]
        public List<AutoSyncSetting> AutoSyncSettings { get; set; }

        [DataMember]
        public TimeSpan AutoSyncTime { get; set; }

        [DataMember]
        public int MaxInvoiceAgeDays
        {
            get { return _maxInvoiceAgeDays; }
            set { _maxInvoiceAgeDays = value; }
        }

        [DataMember]
        public int MaxBillAgeDays
        {
            get { return _maxBillAgeDays; }
            set { _maxBillAgeDays = value; }
        }

        [DataMember]
        public int MaxPaymentAgeDays
        {
            get { return _maxPaymentDays; }
            set { _maxPaymentDays = value; }
        }

        [DataMember]
        public int MaxPaymentCommandAgeDays
        {
            // The value is clamped to at most 7 on both set and get. For example, 30 from a file
            // or caller is stored as 7, while 3 stays 3. Because the member is serialized through
            // this property, a larger value in the file is also cut to 7 on load.
            get { return Math.Min(_maxPaymentCommandDays, DefaultMaxPaymentCommandDays); }
            set { _maxPaymentCommandDays = Math.Min(value, DefaultMaxPaymentCommandDays); }
        }

        [DataMember]
        public int MaxVendorGlInvoicedDays
        {
            get { return _maxVendorGlInvoicedDays; }
            set { _maxVendorGlInvoicedDays = value; }
        }

        [DataMember]
        public int QuickBooksQueryChunkSize
        {
            get { return _quickBooksQueryChunkSize; }
            set { _quickBooksQueryChunkSize = value; }
        }

        [DataMember]
        public int DeduplicationPaddingDays
        {
            get { return _deduplicationPaddingDays; }
            set { _deduplicationPaddingDays = value; }
        }

        [DataMember]
        public bool AdvancedModeEnabled { get; set; }

        [DataMember]
        public bool HideExcludedItems
        {
            get { return _hideExcludedItems; }
            set { _hideExcludedItems = value; }
        }

        [DataMember]
        public List<ReceivableWorkflowSelection> ReceivableWorkflowSelections { get; set; }

        [DataMember]
        public List<PayableWorkflowSelection> PayableWorkflowSelections { get; set; }

        [DataMember]
        public List<SyncWorkflowTimestamp> SyncTimestamps { get; set; }

        /// <summary>
        /// This is the process-wide cached settings object. It stays null until FileInitialize has
        /// loaded or created it.
        /// </summary>
        private static UserSettings Instance { get; set; }

        /// <summary>
        /// The first call goes to FileInitialize. After that, Provider returns the cached Instance.
        /// </summary>
        public static UserSettings Initialize()
        {
            return Provider();
        }

        /// <summary>
        /// Disposing the XmlTextWriter also closes the MemoryStream it wraps, and the outer using
        /// disposes that stream again, which is what the suppression covers.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
        public virtual void Save()
        {
            var serializer = new DataContractSerializer(typeof(UserSettings));

            byte[] bytes;

            using (var stream = new MemoryStream())
            using (
                var xw = new XmlTextWriter(stream, Encoding.UTF8)
                    {
                        Formatting = Formatting.Indented
                    })
            {
                serializer.WriteObject(xw, this);
                // Flush pushes buffered writer output into the stream. Without it, ToArray could
                // return incomplete XML.
                xw.Flush();

                bytes = stream.ToArray();
            }

            // Nothing is written until serialization has succeeded, so a serializer failure leaves
            // the old file intact. WriteAllBytes throws if the Config directory does not exist.
            // Only FileInitialize creates that directory.
            File.WriteAllBytes(GetSettingsFilePath(), bytes);
        }

        public virtual void SaveAttempt()
        {
            try
            {
                Save();
            }
            catch (Exception x)
            {
                // Every exception is logged and swallowed, so callers cannot tell whether the file
                // was written.
                SyncLogger.Error(x);
            }
        }

        private static string GetSettingsFilePath()
        {
            // For example, this gives <ApplicationData>\Melvivex\Config\VpSyncUserSettings.xml.
            return Path.Combine(
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), SettingsPath),
                SettingsFilename);
        }

        private static UserSettings FileInitialize()
        {
            // The load block runs only while nothing is cached. The default-selection fill-in
            // below runs on every call that reaches this method.
            if (Instance == null)
            {
                var filePath = GetSettingsFilePath();
                var directoryPath = Path.GetDirectoryName(filePath);
                // GetDirectoryName returns null for a root path. This guard stops the empty path
                // from reaching Directory.CreateDirectory.
                if (string.IsNullOrEmpty(directoryPath))
                {
                    throw new InvalidOperationException("The user settings path cannot be null");
                }

                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }

                // When no file exists, a default instance is cached and the method calls itself.
                // The second pass skips loading because Instance is set, and goes straight to the
                // selection defaults. The file itself is first created by a later Save.
                if (!File.Exists(filePath))
                {
                    Instance = new UserSettings();
                    return FileInitialize();
                }

                var bytes = File.ReadAllBytes(filePath);

                using (var stream = new MemoryStream(bytes))
                {
                    try
                    {
                        var serializer = new DataContractSerializer(typeof(UserSettings));
                        // While reading, OnDeserializing resets fields to defaults before the XML
                        // values are applied.
                        Instance = (UserSettings)serializer.ReadObject(stream);
                    }
                    catch (SerializationException)
                    {
                        // XML the serializer cannot map is replaced by defaults without logging.
                        // The bad file stays on disk until the next Save overwrites it.
                        Instance = new UserSettings();
                    }
                    catch (Exception x)
                    {
                        // Any other failure, such as an IO error, is logged and rethrown. Instance
                        // stays null, so the next call tries the file again.
                        SyncLogger.Error(x);
                        throw;
                    }
                }
            }

            // SetDefaultSettings does not set the selection lists, so they are null both for new
            // instances and for files without them. An empty list read from a file counts as set
            // and is kept.
            if (Instance.ReceivableWorkflowSelections == null)
            {
                Instance.ReceivableWorkflowSelections =
                    new List<ReceivableWorkflowSelection>(
                        new[]
                            {
                                ReceivableWorkflowSelection.AllReceivables,
                                ReceivableWorkflowSelection.PaymentReceiptsUp,
                                ReceivableWorkflowSelection.InvoicesDown,
                                ReceivableWorkflowSelection.PaymentReceiptDown,
                                ReceivableWorkflowSelection.InvoicesUp
                            });
            }

            if (Instance.PayableWorkflowSelections == null)
            {
                Instance.PayableWorkflowSelections =
                    new List<PayableWorkflowSelection>(
                        new[]
                            {
                                PayableWorkflowSelection.AllPayables,
                                PayableWorkflowSelection.BillsUp,
                                PayableWorkflowSelection.SendPayments,
                                PayableWorkflowSelection.BillsDown,
                                PayableWorkflowSelection.PaymentsDown,
                                PayableWorkflowSelection.PaymentHistoriesUp
                            });
            }

            // From here on, Initialize returns this same object. This holds until something
            // assigns Provider again.
            Provider = () => Instance;

            return Instance;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run constructors, so without this call members
            // absent from the XML would stay zero, false or null. For example, a file without
            // QuickBooksQueryChunkSize would load 0 instead of 250. AccountingPackageConfig is not
            // set here, so it is null after loading a file that lacks it.
            SetDefaultSettings();
        }

        //Without this, new AutoSync Workflows are not added for users upgrading 1.0.x -> 1.1.x
        private void AddMissingAutoSyncSettings()
        {
            // A null list is left alone and nothing is saved. Otherwise each missing controller
            // type is appended as enabled, matched by ControllerName only. The settings are saved
            // even when nothing was added.
            if (AutoSyncSettings == null)
            {
                return;
            }

            if (AutoSyncSettings.All(x => x.ControllerName != AutoSyncType.ReceiptsUp))
            {
                AutoSyncSettings.Add(new ReceiptsUpAutoSyncSetting(true));
            }

            if (AutoSyncSettings.All(x => x.ControllerName != AutoSyncType.PaymentsDown))
            {
                AutoSyncSettings.Add(new PaymentsDownAutoSyncSetting(true));
            }

            if (AutoSyncSettings.All(x => x.ControllerName != AutoSyncType.ReceiptsDown))
            {
                AutoSyncSettings.Add(new ReceiptsDownAutoSyncSetting(true));
            }

            if (AutoSyncSettings.All(x => x.ControllerName != AutoSyncType.PaymentHistoriesDown))
            {
                AutoSyncSettings.Add(new PaymentHistoriesAutoSyncSetting(true));
            }

            if (AutoSyncSettings.All(x => x.ControllerName != AutoSyncType.BillsDown))
            {
                AutoSyncSettings.Add(new BillsDownAutoSyncSetting(true));
            }

            SaveAttempt();
        }

        /// <summary>
        /// DeviceId, DeviceToken, RecentUsers, the workflow selections, SyncTimestamps and
        /// AccountingPackageConfig are not touched here. The auto-sync list is a fresh list with
        /// all five types enabled, so it is replaced whenever the XML carries its own list.
        /// </summary>
        private void SetDefaultSettings()
        {
            _recentUserCount = DefaultRecentUserCount;
            _maxBillAgeDays = DefaultMaxBillAgeDays;
            _maxInvoiceAgeDays = DefaultMaxInvoiceAgeDays;
            _maxVendorGlInvoicedDays = DefaultMaxVendorGlInvoicedDays;
            _maxPaymentDays = DefaultMaxPaymentDays;
            _maxPaymentCommandDays = DefaultMaxPaymentCommandDays;
            _quickBooksQueryChunkSize = DefaultQuickBooksQueryChunkSize;
            _hideExcludedItems = DefaultHideExcludedItems;
            _deduplicationPaddingDays = DefaultDeduplicationPaddingDays;
            AdvancedModeEnabled = DefaultAdvancedModeEnabled;
            AutoSyncSettings = new List<AutoSyncSetting>
                               {
                                   new ReceiptsUpAutoSyncSetting(DefaultAutoSyncEnabled),
                                   new PaymentsDownAutoSyncSetting(DefaultAutoSyncEnabled),
                                   new ReceiptsDownAutoSyncSetting(DefaultAutoSyncEnabled),
                                   new PaymentHistoriesAutoSyncSetting(DefaultAutoSyncEnabled),
                                   new BillsDownAutoSyncSetting(DefaultAutoSyncEnabled)
                               };
            AutoSyncTime = _defaultAutoSyncTime;
        }

        public AutoSyncSetting[] GetEnabledAutoSyncs()
        {
            // Unlike GetAutoSyncSettings, this does not add missing types first. LINQ's Where
            // throws ArgumentNullException if the list is null.
            return AutoSyncSettings.Where(x => x.IsEnabled).ToArray();
        }

        public List<AutoSyncSetting> GetAutoSyncSettings()
        {
            // This call can mutate the list and write the file. The returned reference is the live
            // list, so a caller's edits change these settings directly.
            AddMissingAutoSyncSettings();
            return AutoSyncSettings;
        }

        public void SaveAutoSyncSetting(List<AutoSyncSetting> settings, TimeSpan autoSyncTime)
        {
            AutoSyncTime = autoSyncTime;
            // The caller's list is stored by reference, not copied, so later changes to it change
            // these settings too.
            AutoSyncSettings = settings;
            SaveAttempt();
        }

        public void SaveSyncTimestamps(List<SyncWorkflowTimestamp> timestamps)
        {
            // The caller's list is stored by reference and written out immediately. Save failures
            // are only logged.
            SyncTimestamps = timestamps;
            SaveAttempt();
        }
    }
}
