/*
 * Extension methods that check an argument and throw when the check fails, or return silently when
 * it passes. The Ensure methods throw CodeContractException with a message the caller formats. The
 * Require methods throw the standard ArgumentNullException, ArgumentException or
 * ArgumentOutOfRangeException, naming the parameter.
 */
using System;
using System.Linq.Expressions;

namespace RalveVio.Core.CodeContracts {
    public static class CodeContractExtensions {
        /// <summary>
        /// A null parameters array skips string.Format. A call with no extra arguments still passes
        /// an empty array, so the message is formatted and must not hold stray braces.
        /// </summary>
        public static void EnsureNotNull(this object parameter, string formattedMessage, params object[] parameters) {
            if (parameter == null) {
                throw new CodeContractException(parameters != null ? string.Format(formattedMessage, parameters) : formattedMessage);
            }
        }


        public static void EnsureNotNullOrEmpty(this string parameter, string formattedMessage, params object[] parameters) {
            if (string.IsNullOrEmpty(parameter)) {
                throw new CodeContractException(parameters != null ? string.Format(formattedMessage, parameters) : formattedMessage);
            }
        }


        /// <summary>
        /// Zero and negatives fail, so 1 is the smallest value accepted; passing 0 throws and
        /// records 0 as the exception's ActualValue.
        /// </summary>
        public static void RequireGreaterThanZero(this long parameter, string parameterName) {
            if (parameter < 1) {
                throw new ArgumentOutOfRangeException(parameterName, parameter, string.Format("Argument {0} must be greater than zero to be valid.", parameterName));
            }
        }


        public static void RequireGreaterThanZero(this int parameter, string parameterName) {
            if (parameter < 1) {
                throw new ArgumentOutOfRangeException(parameterName, parameter, string.Format("Argument {0} must be greater than zero to be valid.", parameterName));
            }
        }


        public static void RequireNotNull([ValidatedNotNull]this object parameter, string parameterName) {
            if (parameter == null) {
                throw new ArgumentNullException(parameterName, $"Argument {parameterName} cannot be null.");
            }
        }


        /// <summary>
        /// Null and empty are reported with different exception types, and a whitespace-only string
        /// passes.
        /// </summary>
        public static void RequireNotNullOrEmpty([ValidatedNotNull]this string parameter, string parameterName) {
            if (parameter == null) {
                throw new ArgumentNullException(parameterName, $"Argument {parameterName} cannot be null.");
            }

            if (parameter.Length == 0) {
                throw new ArgumentException($"Argument {parameterName} cannot be empty.");
            }
        }


        /// <summary>
        /// The name comes from the member the lambda reads: RequireNotNull(foo, () =&gt; foo)
        /// reports "foo". For a non-nullable value type T the null test is never true, so nothing
        /// is thrown.
        /// </summary>
        public static void RequireNotNull<T>([ValidatedNotNull]this T parameter, Expression<Func<T>> propertyExpression) {
            if (parameter == null) {
                // A null expression makes this inner call fail, reporting the name
                // "propertyExpression" read from its own closure.
                RequireNotNull(propertyExpression, () => propertyExpression);

                // ReSharper disable once PossibleNullReferenceException
                var body = propertyExpression.Body as MemberExpression;
                // A lambda whose body is not a member access, such as a method call, gives
                // ArgumentException instead of the null error.
                if (body == null || body.Member == null) {
                    throw new ArgumentException("Invalid argument", nameof(propertyExpression));
                }
                string parameterName = body.Member.Name;

                throw new ArgumentNullException(parameterName, $"Argument {parameterName} cannot be null.");
            }
        }
    }
}
