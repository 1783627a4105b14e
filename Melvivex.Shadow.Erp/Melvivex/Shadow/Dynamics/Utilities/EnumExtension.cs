using System;
using System.ComponentModel;

namespace Melvivex.Shadow.Dynamics.Utilities
{
    /// <summary>
    /// An extension method for <see cref="Enum"/> to retrieve a <see cref="DescriptionAttribute"/> from the <see cref="Value"/>.
    /// </summary>
    public static class EnumExtension
    {
        /// <summary>
        /// Gets the description if it is available; otherwise a string value of <paramref name="enumerationValue"/>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="enumerationValue">The enumeration value.</param>
        public static string GetDescription<T>(this T enumerationValue)
            where T : struct
        {
            // The struct constraint allows any value type, so non-enum types are rejected at run
            // time.
            Type type = enumerationValue.GetType();
            if (!type.IsEnum)
            {
                throw new ArgumentException("Enumeration value must be of Enum type", "enumerationValue");
            }

            //Tries to find a DescriptionAttribute for a potential friendly name for the enum
            var memberInfo = type.GetMember(enumerationValue.ToString());
            // Flags combinations and undefined numeric values have no matching member, so their
            // ToString text is returned.
            if (memberInfo == null || memberInfo.Length == 0) return enumerationValue.ToString();

            var attrs = memberInfo[0].GetCustomAttributes(typeof (DescriptionAttribute), false);

            return attrs == null || attrs.Length == 0 ? enumerationValue.ToString() : ((DescriptionAttribute) attrs[0]).Description;
        }
    }
}
