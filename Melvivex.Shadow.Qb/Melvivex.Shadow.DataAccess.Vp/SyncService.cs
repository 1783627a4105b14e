/*
 * Fetches desktop package information and package files from the sync server through an
 * IVpSession. PackageVersions parses the reply as a VpResult envelope, using
 * StringVersionConverter so that Version values given as strings become System.Version, and
 * returns its Response. Download returns the body of the file request as a stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Melvivex.Shadow.Domain.Vp.PackageManagement;
using Melvivex.Shadow.Domain.Vp.Services;
using Melvivex.Shadow.Domain.Vp.Properties;
using RalveVio.Core.VpAuth;

namespace Melvivex.Shadow.DataAccess.Vp
{
    public class SyncService : ISyncService
    {
        private readonly IVpSession _vpSession;
        /// <summary>
        /// Fixed paths resolved against SyncServer when the service is built.
        /// </summary>
        private readonly Uri _packageInfoUri = new Uri(CommonSettings.Default.SyncServer, "/sync/package/info/qbdesktop");
        private readonly Uri _packageFileUri = new Uri(CommonSettings.Default.SyncServer, "/sync/package/file/qbdesktop");

        public SyncService(IVpSession vpSession)
        {
            _vpSession = vpSession;
        }

        public PackageInfo PackageVersions(string packageId)
        {
            var json = _vpSession.GetString(_packageInfoUri);
            // The converter is passed for this call only, so Version fields inside PackageInfo are
            // read from strings.
            return JsonConvert.DeserializeObject<VpResult<PackageInfo>>(json, new StringVersionConverter()).Response;
        }

        public Stream Download(string packageId)
        {
            var response = _vpSession.Get(_packageFileUri);
            // The body is taken synchronously through .Result with no status check; the returned
            // stream passes to the caller.
            return response.Content.ReadAsStreamAsync().Result;
        }

        /// <summary>
        /// Envelope for sync server replies, holding a success flag, the payload and a set of
        /// messages.
        /// </summary>
        public class VpResult<T>
        {
            public bool Success { get; set; }

            public T Response { get; set; }

            public IEnumerable<PlatformResultMessage> Messages { get; private set; }
        }

        public class PlatformResultMessage
        {
            public string Type { get; set; }

            public string Context { get; set; }

            public string Message { get; set; }
        }

        /// <summary>
        /// Converts Version properties if they're represented in JSON as strings.
        /// </summary>
        public class StringVersionConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                // Only System.Version is handled; other types use the serializer's default
                // handling.
                return objectType == typeof(Version);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader == null)
                {
                    throw new ArgumentNullException("reader");
                }

                return new Version(reader.Value as string);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                // Writes a Version as its ToString text, and null as JSON null.
                writer.WriteValue(value == null ? null : value.ToString());
            }

        }

    }
}
