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

            return other.ErrorCode == this.ErrorCode &&
                   other.ErrorMessage == this.ErrorMessage &&
                   other.Name == this.Name;
        }

        public override int GetHashCode()
        {
            // The hash code is per instance, so two equal instances usually hash differently and
            // will not match each other as dictionary or set keys.
            return base.GetHashCode();
        }
    }
}
