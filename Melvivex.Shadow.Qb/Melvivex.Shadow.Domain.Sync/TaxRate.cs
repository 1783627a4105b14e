/*
 * Describes a single named tax rate whose equality and hash use Name only. Two rates that share a
 * name but differ in Rate count as equal, so a hash set keeps just one of them.
 */
namespace Melvivex.Shadow.Domain.Sync {
    public class TaxRate : ITaxRate {
        public TaxRate() {
            // An empty default lets GetHashCode run on a new instance, while a null Name would
            // make it throw.
            Name = string.Empty;
        }

        public string ClientReferenceId { get; set; }

        public string Name { get; set; }

        public decimal Rate { get; set; }

        public override int GetHashCode() {
            return this.Name.GetHashCode();
        }

        public override bool Equals(object obj) {

            if(obj == null) {
                return false;
            }

            var taxRate = obj as TaxRate;

            if(taxRate == null) {
                return false;
            }

            return this.Name == taxRate.Name;
        }
    }
}
