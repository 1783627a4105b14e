/*
 * Per-user settings kept as DataContract XML under the application data folder. Loading goes
 * through Provider, which at first points at FileInitialize. That method reads the file or makes
 * defaults, then points Provider at the cached object, so each later Initialize returns that one
 * instance. Save serializes the whole object and overwrites the file. AccountingPackageConfig
 * gives a dictionary per company inside ErpSettings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using DORSANO.Shadow;

namespace Melvivex.Shadow {
    /// <summary>
    /// The contract namespace is written into the stored XML. A file with a different root
    /// namespace fails to deserialize, and loading falls back to defaults.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/IX.Shadow")]
    [KnownType(typeof(List<CompanyFile>))]
    [KnownType(typeof(Dictionary<string, string>))]
    [KnownType(typeof(List<Dictionary<string, string>>))]
    public class UserSettings {
        private const string SettingsFilename = "UserSettings.xml";
        private const string SettingsPath = @"Melvivex\Sync Agent\config";
        private const int DefaultPollingIntervalMinutes = 10;


        /// <summary>
        /// Assigning Provider before the first Initialize call replaces file loading entirely.
        /// </summary>
        static UserSettings() {
            Provider = FileInitialize;
        }


        /// <summary>
        /// DataContractSerializer does not run this constructor, so these defaults apply only to
        /// settings created fresh, not to ones read from a file.
        /// </summary>
        public UserSettings() {
            AllowLogSharing = true;
            PollingIntervalInMinutes = DefaultPollingIntervalMinutes;
            MelvivexPollingIsEnabled = true;
            InitialSyncComplete = false;
            UseGui = true;
            ErpSettings = new Dictionary<string, Dictionary<string, object>>();
        }


        /// <summary>
        /// Runs before members are read, so a file without this element loads as true, while a
        /// stored value still overrides it.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context) {
            MelvivexPollingIsEnabled = true;
        }


        public static Func<UserSettings> Provider {
            get;
            set;
        }


        [DataMember]
        public string AccessTokenKey {
            get;
            set;
        }


        [DataMember]
        public string AccessTokenSecret {
            get;
            set;
        }


        /// <summary>
        /// Not a data member itself; it creates and returns the entry in ErpSettings for the
        /// current company's id as a string. It returns null when MelvivexContext.Instance or its
        /// company id is null.
        /// </summary>
        public Dictionary<string, object> AccountingPackageConfig {
            get {
                if (MelvivexContext.Instance?.CurrentCompanyId == null) {
                    return null;
                }

                string currentCompanyId = MelvivexContext.Instance.CurrentCompanyId.ToString();
                if (!ErpSettings.ContainsKey(currentCompanyId)) {
                    ErpSettings[currentCompanyId] = new Dictionary<string, object>();
                }
                return ErpSettings[currentCompanyId];
            }
        }


        [DataMember]
        public Dictionary<string, Dictionary<string, object>> ErpSettings {
            get;
            set;
        }


        [DataMember]
        public bool AllowLogSharing {
            get;
            set;
        }


        [DataMember]
        public bool MelvivexPollingIsEnabled {
            get;
            set;
        }


        [DataMember]
        public int PollingIntervalInMinutes {
            get;
            set;
        }


        [DataMember]
        public bool InitialSyncComplete {
            get;
            set;
        }


        [DataMember]
        public string UpdateOption {
            get;
            set;
        }


        [DataMember]
        public string ApplicationInstanceId {
            get;
            set;
        }


        [DataMember]
        public string DeviceId {
            get;
            set;
        }


        [DataMember]
        public string DeviceToken {
            get;
            set;
        }


        [DataMember]
        public string[] RecentUsers {
            get;
            set;
        }


        /// <summary>
        /// Not a data member, so it is never written; FileInitialize sets it to true after every
        /// successful load.
        /// </summary>
        public bool UseGui {
            get;
            set;
        }


        private static UserSettings Instance {
            get;
            set;
        }


        public static UserSettings Initialize() {
            return Provider();
        }


        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
        public virtual void Save() {
            byte[] bytes;

            var settingsSerializer = new DataContractSerializer(typeof(UserSettings));
            using (var ms = new MemoryStream())
            using (var writer = new XmlTextWriter(ms, Encoding.UTF8)) {
                writer.Formatting = Formatting.Indented;
                settingsSerializer.WriteObject(writer, this);
                writer.Flush();

                bytes = ms.ToArray();
            }

            File.WriteAllBytes(GetSettingsFilePath(), bytes);
        }


        /// <summary>
        /// Combines the roaming application data folder, the Melvivex\Sync Agent\config subpath and
        /// UserSettings.xml.
        /// </summary>
        private static string GetSettingsFilePath() {
            return Path.Combine(
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), SettingsPath),
                SettingsFilename);
        }


        private static UserSettings FileInitialize() {
            // Only the first call touches the disk. Provider is replaced at the end, so later
            // Initialize calls do not reach here.
            if (Instance == null) {
                string settingsFilePath = GetSettingsFilePath();
                string settingsFileDirectory = Path.GetDirectoryName(settingsFilePath);
                if (string.IsNullOrEmpty(settingsFileDirectory)) {
                    throw new InvalidOperationException("The user settings path cannot be null");
                }

                if (!Directory.Exists(settingsFileDirectory)) {
                    Directory.CreateDirectory(settingsFileDirectory);
                }

                // A missing file yields defaults that stay in memory until something calls Save.
                if (!File.Exists(settingsFilePath)) {
                    Instance = new UserSettings();
                    return Instance;
                }

                using (var ms = new MemoryStream(File.ReadAllBytes(settingsFilePath))) {
                    try {
                        var settingsSerializer = new DataContractSerializer(typeof(UserSettings));
                        Instance = (UserSettings)settingsSerializer.ReadObject(ms);
                        // Purposedly enforce gui mode since this now means something
                        Instance.UseGui = true;
                    }
                    catch (SerializationException) {
                        // An unreadable file is replaced in memory by defaults, and the next Save
                        // overwrites it.
                        Instance = new UserSettings();
                    }
                }
            }

            // Example: a stored interval of 0 or -5 becomes 10 minutes. This runs for loaded and
            // fresh settings alike.
            if (Instance.PollingIntervalInMinutes < 1) {
                Instance.PollingIntervalInMinutes = DefaultPollingIntervalMinutes;
            }

            // A file without an ErpSettings element leaves it null, since the constructor does not
            // run during deserialization.
            if (Instance.ErpSettings == null) {
                Instance.ErpSettings = new Dictionary<string, Dictionary<string, object>>();
            }

            // Each later Initialize now returns this same object without reading the file again.
            Provider = () => Instance;
            return Instance;
        }
    }
}
