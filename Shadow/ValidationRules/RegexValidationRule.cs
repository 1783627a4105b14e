using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace Melvivex.Shadow.ValidationRules
{
    /// <summary>
    /// WPF validation rule that rejects a non-empty string only when it does not match Pattern,
    /// compared case-insensitively.
    /// </summary>
    public class RegexValidationRule : ValidationRule
    {
        private string _pattern;
        private Regex _regex;
        public string ErrorMessage { get; set; }

        public string Pattern
        {
            get { return _pattern; }
            set { 
                _pattern = value; 
                // The regex is rebuilt on every assignment, so Pattern must be set before Validate
                // sees a non-empty string.
                _regex = new Regex(_pattern, RegexOptions.IgnoreCase);
            }
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var stringValue = value as string;
            // Null, empty and non-string values always pass. Match searches anywhere in the text
            // unless the pattern is anchored.
            return !string.IsNullOrEmpty(stringValue) && !_regex.Match(stringValue).Success 
                ? new ValidationResult(false, ErrorMessage ?? string.Empty) 
                : new ValidationResult(true, null);
        }
    }
}
