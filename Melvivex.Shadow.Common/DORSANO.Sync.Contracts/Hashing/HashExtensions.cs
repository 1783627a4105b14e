/*
 * Type tests that SyncHashService uses to choose a serializer. DateTime is matched by exact type,
 * and collections and dictionaries by assignability to IEnumerable and IDictionary. Because string
 * is IEnumerable, IsCollection is also true for strings, so callers must test for string first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace DORSANO.Sync.Contracts.Hashing
{
    public static class HashExtensions
    {
        public static bool IsCollection(this Type self)
        {
            return typeof (IEnumerable<>).IsAssignableFrom(self) ||
                   typeof (IEnumerable).IsAssignableFrom(self);
        }

        public static bool IsDateTime(this Type self)
        {
            return (self == typeof (DateTime));
        }

        public static bool IsDictionary(this Type self)
        {
            return typeof (IDictionary<,>).IsAssignableFrom(self) || 
                   typeof (IDictionary).IsAssignableFrom(self);
        }
    }
}
