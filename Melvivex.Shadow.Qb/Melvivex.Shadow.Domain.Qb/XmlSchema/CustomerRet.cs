namespace Melvivex.Shadow.Domain.Qb.XmlSchema {

    public partial class CustomerRet {

        /// <remarks/>
        public CustomerRet() {
        }

        /// <summary>
        /// A customer QuickBooks could not return in full, known by its ListID only.
        /// </summary>
        public CustomerRet(string listId, bool malformed) {
            ListId = listId;
            Malformed = malformed;
        }
    }
}
