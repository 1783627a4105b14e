/*
 * Maps a document type to the message shown when filters are saved: exactly "payable" and
 * "receivable" get their own resource strings, and any other value, including null, falls back to
 * the general message.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels.Extensions
{
    public static class StringExtensions
    {
        public static string GetSaveFilterSettingsString(this string documentType)
        {
            string message;

            var resultsDictionary = new Dictionary<string, string>
            {
                { "payable", Properties.Resources.SavePayablesFilterMessageWithEmailNotification },
                { "receivable", Properties.Resources.SaveReceivablesFilterMessageWithEmailNotification }
            };

            resultsDictionary.TryGetValue(documentType ?? string.Empty, out message);


            return message ?? Properties.Resources.SaveFilterMessageWithEmailNotification;
        }
    }
}
