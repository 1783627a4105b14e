namespace Melvivex.Shadow.Domain.Sync.Services
{
    /// <summary>
    /// The explicit values 0 to 3 are fixed, so renumbering would change any stored or compared
    /// values.
    /// </summary>
    public enum WorkTypeEnum
    {
        User = 0,
        Cpu = 1,
        Melvivex = 2,
        QuickBooks = 3,
        // Other names the modules read the values under.
        Start = User,
        Complete = User,
        Compute = Cpu,
        Local = Cpu,
        DataPoll = Melvivex,
        ServiceQuery = Melvivex,
        Remote = Melvivex,
        Persist = Melvivex,
        ExternalSystemQuery = QuickBooks,
    }

    /// <summary>
    /// Marks the beginning of time spent performing a task. 
    /// </summary>
    public interface ITimestampService
    {
        /// <summary>
        /// Message is a format string filled from args, as with string.Format.
        /// </summary>
        void Timestamp(string name, WorkTypeEnum type = WorkTypeEnum.Cpu, string formatMessage = "", params object[] args);
    }
}
