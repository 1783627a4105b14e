/*
 * Carries an exception's error code, name and message and gives it value equality, so two
 * instances with the same text compare equal.
 */
namespace Melvivex.Shadow.Core.Shadow.Logging.ExceptionInformationProviders
{
    /// <summary>
    /// Equality compares all three text fields by value.
    /// </summary>
    public class ExceptionInformation
    {
        public ExceptionInformation(string errorCode, string name, string errorMessage)
        {
            this.Name = name;
            this.ErrorCode = errorCode;
            this.ErrorMessage = errorMessage;
        }

        public string ErrorCode { get; }

        public string ErrorMessage { get; set; }

        public string Name { get; }

        public override bool Equals(object obj)
        {
            var other = obj as ExceptionInformation;
            if (other == null)
            {
                return false;
            }

            // String == compares contents, and two null fields count as equal.
            return other.ErrorCode == this.ErrorCode &&
                   other.ErrorMessage == this.ErrorMessage &&
                   other.Name == this.Name;
        }

        public override int GetHashCode()
        {
            // The hash code uses the read-only fields, so equal instances hash alike.
            unchecked
            {
                var hash = 17;
                // With both fields null the hash is (17*31+0)*31+0 = 16337; unchecked lets large
                // string hashes wrap instead of throwing in a checked build.
                hash = (hash * 31) + (this.ErrorCode?.GetHashCode() ?? 0);
                hash = (hash * 31) + (this.Name?.GetHashCode() ?? 0);
                return hash;
            }
        }
    }
}
