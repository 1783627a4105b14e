namespace Melvivex
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;
    using System.Xml.Serialization;
    using RalveVio.Core.CodeContracts;     

    /// <summary>
    /// Helper class for handling enums
    /// </summary>
    public static class EnumUtility
    {
        /// <summary>
        /// Parse from Description
        /// </summary>
        public static T FromDescription<T>(string description) where T : struct, IConvertible
        {
            Type type = typeof(T);
            // Generic constraints cannot require an enum, so the check is made at run time.
            if (!type.IsEnum)
            {
                throw new ArgumentException("T must be an enumerated type");
            }

            foreach (FieldInfo field in type.GetFields())
            {
                // A field with a Description matches only on that text; its name is not compared.
                if (Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) is DescriptionAttribute attribute)
                {
                    if (attribute.Description == description)
                    {
                        return (T)field.GetValue(null);
                    }
                }
                else
                {
                    // Without a Description the field name is tried first, then every field's
                    // XmlEnum name.
                    if (field.Name == description)
                    {
                        return (T)field.GetValue(null);
                    }

                    // This inner scan covers all fields, so an XmlEnum match can come from a
                    // different field than the outer one.
                    foreach (FieldInfo filed in type.GetFields())
                    {
                        if (filed
                            .GetCustomAttributes(false)
                            .OfType<XmlEnumAttribute>()
                            .FirstOrDefault(x => x.Name == description) != null)
                        {
                            return (T)filed.GetValue(null);
                        }
                    }
                }
            }

            // Reached when no description, name or XmlEnum name matches, including a null
            // description unless an attribute holds null.
            throw new ArgumentException("The specified description did not exist in the enumeration.", nameof(description));
        }

        /// <summary>
        /// Convert to Description
        /// </summary>
        public static string ToDescription(Enum value)
        {
            value.RequireNotNull(nameof(value));

            // A combined flags value or an undefined number has no single field here, so fieldInfo
            // can be null.
            FieldInfo fieldInfo = value.GetType().GetField(value.ToString());   

            if (fieldInfo != null && Attribute.GetCustomAttribute(fieldInfo, typeof(DescriptionAttribute)) is DescriptionAttribute attribute)
            {
                return attribute.Description;
            }

            // Falls back to the enum's own text when no Description attribute is present.
            return value.ToString();
        }

        /// <summary>
        /// Converts the string representation of the name or numeric value of one or more
        /// enumerated constants to an equivalent enumerated object. Default is case-sensitive
        /// </summary>
        /// <typeparam name="T">Enum type</typeparam>
        /// <param name="value">Name of the enum</param>
        /// <returns>An Enum of type T or an exception</returns>
        public static T Parse<T>(string value) where T : struct, IConvertible
        {
            return Parse<T>(value, false);
        }

        /// <summary>
        /// Converts the string representation of the name or numeric value of one or more
        /// enumerated constants to an equivalent enumerated object.
        /// </summary>
        /// <typeparam name="T">Enum Type</typeparam>
        /// <param name="value">Name of the Enum</param>
        /// <param name="ignoreCase">should case be ignored while matching</param>
        /// <returns>An Enum of type T or an exception</returns>
        public static T Parse<T>(string value, bool ignoreCase) where T : struct, IConvertible
        {
            // Numeric strings are accepted as well and may produce values that are not defined in
            // T.
            return (T)Enum.Parse(typeof(T), value, ignoreCase);
        }
    }
}
