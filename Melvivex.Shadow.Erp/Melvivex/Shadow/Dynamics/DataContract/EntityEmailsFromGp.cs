namespace Melvivex.Shadow.Dynamics.DataContract
{
    /// <summary>
    /// Helper class to retrieve entity ref id and email by entity type.
    /// </summary>
    public class EntityEmailsFromGp
    {
        /// <summary>
        /// Pairs an entity's reference id with the address to send email to.
        /// </summary>
        public string ErpRefId { get; set; }
        public string EmailToAddress { get; set; }
    }
}
