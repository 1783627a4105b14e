namespace Melvivex.Shadow.Dynamics.Processors
{
    public interface IPayloadProcessor<T> where T : class
    {
        /// <summary>
        /// hasData tells the processor whether the payload carried any records.
        /// </summary>
        void Process(int syncRequestId, bool hasData, bool isSyncToGp);
        /// <summary>
        ///     Indicates which abstractsyncrecord implementation this processess
        /// </summary>
        string SupportedSyncType { get; }
    }
}
