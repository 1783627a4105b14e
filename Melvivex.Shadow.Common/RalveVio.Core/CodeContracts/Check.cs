/*
 * Guard helpers that throw when a boolean condition is false and do nothing when it is true.
 * Assert, Ensures and Requires each map a failure to a different exception type. The generic
 * Requires overloads build an exception of the caller's chosen type, using reflection to find a
 * constructor that can carry the message and, where given, the parameter name. Failing that, they
 * use the parameterless constructor.
 */
namespace RalveVio.Core.CodeContracts
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;

    public static class Check
    {
        private const string AssertFailedText = "Assert failed.";

        /// <summary>
        /// Example: Assert(false, "count") throws an AssertionException whose message is "Assert
        /// failed. count", with the prefix and the text joined by one space.
        /// </summary>
        public static void Assert(bool assertion, string message)
        {
            if (!assertion)
            {
                throw new AssertionException(string.Format("{0} {1}", AssertFailedText, message));
            }
        }

        public static void Ensures(bool assertion, string message)
        {
            if (!assertion)
            {
                throw new CodeContractException(message);
            }
        }

        public static void Requires(bool assertion, string message)
        {
            if (!assertion)
            {
                throw new ArgumentException(message);
            }
        }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1004:GenericMethodsShouldProvideTypeParameter",
            Justification = "This signature mirrors the Microsoft code contracts API.")]
        public static void Requires<TExceptionType>(bool assertion)
            where TExceptionType : Exception, new()
        {
            if (!assertion)
            {
                // Only the parameterless constructor is used, so the thrown exception carries its
                // type's default message.
                throw new TExceptionType();
            }
        }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1004:GenericMethodsShouldProvideTypeParameter",
            Justification = "This signature mirrors the Microsoft code contracts API.")]
        public static void Requires<TExceptionType>(bool assertion, string message)
            where TExceptionType : Exception, new()
        {
            TExceptionType exceptionToThrow = null;
            if (!assertion)
            {
                // GetConstructor looks for a public instance constructor taking exactly one
                // string; when none exists the message is dropped and the parameterless
                // constructor, guaranteed by the new() constraint, is used.
                ConstructorInfo exceptionConstructor =
                    typeof(TExceptionType).GetConstructor(new[] { typeof(string) });

                if (exceptionConstructor != null)
                {
                    exceptionToThrow = (TExceptionType)exceptionConstructor.Invoke(new object[] { message });
                }
                else
                {
                    exceptionToThrow = new TExceptionType();
                }

                throw exceptionToThrow;
            }
        }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1004:GenericMethodsShouldProvideTypeParameter",
            Justification = "This signature mirrors the Microsoft code contracts API.")]
        public static void Requires<TExceptionType>(bool assertion, string parameterName, string message)
            where TExceptionType : Exception, new()
        {
            // A null message becomes empty, so the constructors called below receive a string
            // rather than null.
            message = message ?? string.Empty;
            TExceptionType exceptionToThrow = null;
            if (!assertion)
            {
                Type exceptionType = typeof(TExceptionType);
                // ArgumentNullException is built directly because its two-string constructor takes
                // the parameter name first and the message second, the reverse of the order passed
                // by reflection below.
                if (exceptionType == typeof(ArgumentNullException))
                {
                    exceptionToThrow = new ArgumentNullException(parameterName, message) as TExceptionType;
                }
                else
                {
                    // The (message, parameterName) order matches ArgumentException's constructor;
                    // example: Requires<ArgumentException>(false, "id", "bad") builds
                    // ArgumentException("bad", "id").
                    ConstructorInfo exceptionConstructor = exceptionType.GetConstructor(new[] { typeof(string), typeof(string) });
                    if (exceptionConstructor != null)
                    {
                        exceptionToThrow = (TExceptionType)exceptionConstructor.Invoke(new object[] { message, parameterName });
                    }
                    else
                    {
                        exceptionConstructor = exceptionType.GetConstructor(new[] { typeof(string) });
                        if (exceptionConstructor != null)
                        {
                            exceptionToThrow = (TExceptionType)exceptionConstructor.Invoke(new object[] { message });
                        }
                    }
                }

                // Reached when the type has neither a (string, string) nor a (string) public
                // constructor, so the exception carries neither message nor parameter name.
                if (exceptionToThrow == null)
                {
                    exceptionToThrow = new TExceptionType();
                }

                throw exceptionToThrow;
            }
        }
    }
}
