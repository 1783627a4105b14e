/*
 * Stores and reads typed values by key through the web API session. Each value is serialized to
 * JSON, wrapped as the string Value of an envelope object and PUT to a per-key storage URI;
 * reading reverses both steps. A 404 on read yields the type's default instead of failing, while
 * other HTTP failures surface as exceptions.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;
using Melvivex.Api;
using RalveVio.Core.Log;
using RalveVio.Core.VpAuth;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Adapter.Shared.Services
{
    public class GenericStorageService : IGenericStorageService
    {
        private readonly IVpSession _session;
        private readonly log4net.ILog _log;

        public GenericStorageService(IVpSession session, ILogManager logManager) 
        {
            logManager.RequireNotNull("logManager");
            _session = session;
            _log = logManager.GetLogger(GetType());
        }

        public void Save<T>(string key, T value)
        {
            _log.Info($"SaveAsync : {key}");
            var serializedValue = JsonConvert.SerializeObject(value);
            // The value ends up serialized twice, once to a JSON string and again as the Value
            // field, so the body looks like {"Value":"[...]"} and Get must unwrap it the same way.
            var encapsulatingSerializedValue = new { Value = serializedValue };

            var targetUri = GetStorageUri(key);
            var response = _session.PutAsJson(targetUri.AbsoluteUri, encapsulatingSerializedValue);

            // Any non-success status throws VpApiErrorException with the status code and reason
            // phrase and an empty ErrorResponse, since the body is not read.
            if (!response.IsSuccessStatusCode)
            {
                throw new VpApiErrorException(response.StatusCode, response.ReasonPhrase, new ErrorResponse());
            }
        }

        public T Get<T>(string key)
        {
            _log.Info($"Get : {key}");
            var targetUri = GetStorageUri(key);
            try
            {
                var result = _session.GetString(targetUri);
                // The anonymous instance only tells DeserializeAnonymousType the envelope's shape;
                // its empty Value is never used.
                var encapsulatingResult = new { Value = string.Empty };
                var deserializedType = JsonConvert.DeserializeAnonymousType(result, encapsulatingResult);
                return JsonConvert.DeserializeObject<T>(deserializedType.Value);
            }
            catch (AggregateException ex)
            {
                // A 404 is recognized only by comparing the exception message text, whether it
                // arrives wrapped in an AggregateException or bare. Any other message is rethrown
                // unchanged.
                if(ex.InnerException.Message == "Response status code does not indicate success: 404 (Not Found).")
                    return default(T);
                throw;
            }
            catch (HttpRequestException ex)
            {
                if (ex.Message == "Response status code does not indicate success: 404 (Not Found).")
                    return default(T);
                throw;
            }
        }

        /// <summary>
        /// The key is formatted into the StorageUriTemplate setting and resolved relative to the
        /// WebApiServer base address.
        /// </summary>
        private static Uri GetStorageUri(string key)
        {
            return new Uri(Melvivex.Shadow.Core.Settings.Default.WebApiServer, new Uri(string.Format(Adapter.Shared.Properties.Settings.Default.StorageUriTemplate, key), UriKind.Relative));
        }
    }
}
