/*
 * Describes a tax code that is identified by Name alone. Two codes with the same name are equal
 * and hash alike, even when their ClientReferenceId or IsTaxable differ.
 */
using System.Xml.Serialization;

namespace Melvivex.Shadow.Domain.Sync {
    public class TaxCode {

        public TaxCode() {
            // Name starts empty so GetHashCode works on a new instance; setting Name to null makes
            // GetHashCode throw.
            Name = string.Empty;
        }

        public string ClientReferenceId { get; set; }

        public string Name { get; set; }

        public bool IsTaxable { get; set; }

        public override int GetHashCode() {
            return this.Name.GetHashCode();
        }

        public override bool Equals(object obj) {

            if(obj == null) {
                return false;
            }

            var taxCode = obj as TaxCode;

            if(taxCode == null) {
                return false;
            }
            
            return this.Name == taxCode.Name;
        }
    }
}
