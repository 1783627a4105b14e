namespace Melvivex.Shadow.DataAccess.Vp
{
    using System;
    using Domain.Sync.Services;
    using Newtonsoft.Json;
    using Properties;
    using RalveVio.Core.CodeContracts;
    using RalveVio.Core.Log;
    using RalveVio.Core.VpAuth;

    /// <summary>
    ///     Class GenericStorageService.
    /// </summary>
    public class GenericStorageService : IGenericStorageService
    {
        private readonly IVpSession _session;
        private readonly log4net.ILog _log;

        /// <summary>
        ///     Initializes a new instance of the <see cref="GenericStorageService" /> class.
        /// </summary>
        /// <param name="session">
        ///     The session.
        /// </param>
        /// <param name="logManager">
        ///     The log Manager.
        /// </param>
        public GenericStorageService(IVpSession session, ILogManager logManager)
        {
            // Only the log manager is checked; a null session fails later, on first use.
            logManager.RequireNotNull("logManager");

            _session = session;
            _log = logManager.GetLogger(GetType());
        }

        /// <summary>
        ///     Saves the asynchronous.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key">
        ///     The key.
        /// </param>
        /// <param name="value">
        ///     The value.
        /// </param>
        /// <exception cref="VpApiErrorException">
        ///     Thrown when the storage request is not successful.
        /// </exception>
        public void Save<T>(string key, T value)
        {
            _log.Info($"SaveAsync : {key}");
            // The value is serialized twice: first to a JSON string here, then wrapped as the
            // Value property of the request body, so Get must unwrap it in the same two steps.
            var data = JsonConvert.SerializeObject(value);
            var uri = GetStorageUri(key);
            var response = _session.PutAsJson(uri.AbsoluteUri, new { Value = data });
            if (!response.IsSuccessStatusCode)
            {
                // No error body is read from the response; an empty error response is attached.
                throw new VpApiErrorException(response.StatusCode, response.ReasonPhrase, new Api.ErrorResponse());
            }
        }

        /// <summary>
        ///     Gets the asynchronous.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key">
        ///     The key.
        /// </param>
        /// <returns>
        ///     T.
        /// </returns>
        public T Get<T>(string key)
        {
            _log.Info($"Get : {key}");
            var uri = GetStorageUri(key);
            try
            {
                var content = _session.GetString(uri);
                var result = new
                {
                    Value = string.Empty
                };
                // The anonymous object only supplies the shape { Value } for the outer JSON; the
                // inner string is then deserialized to T. A missing or null Value makes the inner
                // deserialization return default(T) rather than throw.
                return JsonConvert.DeserializeObject<T>(JsonConvert.DeserializeAnonymousType(content, result).Value);
            }
            catch (AggregateException ex)
            {
                // A 404 means nothing is stored under this key and yields default(T); detection
                // relies on the exact message text, so a different wording or culture lets the
                // exception propagate.
                if (ex.InnerException.Message == "Response status code does not indicate success: 404 (Not Found).")
                {
                    return default(T);
                }
                throw;
            }
            catch (System.Net.Http.HttpRequestException ex)
            {
                if (ex.Message == "Response status code does not indicate success: 404 (Not Found).")
                {
                    return default(T);
                }
                throw;
            }
        }

        private static Uri GetStorageUri(string key)
        {
            // The key is inserted into the template unescaped, so it must already be valid in a
            // relative URI.
            var uri = new Uri(
                Settings.Default.BulkServer,
                new Uri(string.Format(Settings.Default.StorageUriTemplate, key), UriKind.Relative));
            return uri;
        }
    }
}
