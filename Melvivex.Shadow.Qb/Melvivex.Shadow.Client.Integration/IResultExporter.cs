/*
 * Exports entities under a type prefix, with a predicate telling which ones succeeded, either
 * synchronously or asynchronously, and exposes the failed and successful records file paths.
 */
using System;
using System.Threading.Tasks;

namespace Melvivex.Shadow.Client.Integration
{
    public interface IResultExporter
    {
        Task ExportAsync<T>(T[] entities, String typePrefix, Func<T, bool> isSuccess);
        void Export<T>(T[] entities, String typePrefix, Func<T, bool> isSuccess);
        string FailedRecordsFilePath { get; }
        string SuccessfulRecordsFilePath { get; }
    }
}
