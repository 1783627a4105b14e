/*
 * Builds a deterministic text form of an object graph, hashes it with SHA-1 and returns the digest
 * as Base64. SerializeValue picks a writer by runtime type, and the writers call back into it for
 * nested values. The recursion stops at nulls, primitives, decimals, dates and strings. Object
 * properties and IDictionary keys are sorted, so declaration and insertion order do not affect the
 * hash, while list order does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;

namespace DORSANO.Sync.Contracts.Hashing
{
    public class SyncHashService : ISyncHashService
    {
        /// <summary>
        /// Writes elements comma-separated inside brackets in enumeration order, so reordering a
        /// list changes the hash; an empty sequence gives [].
        /// </summary>
        [SuppressMessage( "Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "SerializeCollection" )]
        [SuppressMessage( "Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "IEnumerable" )]
        private static void SerializeCollection( TextWriter textWriter, object o )
        {
            var enumerable = o as IEnumerable;

            if( o is IEnumerable == false )
            {
                throw new InvalidOperationException( "SerializeCollection expected an IEnumerable." );
            }

            textWriter.Write( "[" );
            var first = true;

            foreach( var value in enumerable )
            {
                if( first == true )
                {
                    first = false;
                }
                else
                {
                    textWriter.Write( "," );
                }
                SerializeValue( textWriter, value );
            }
            textWriter.Write( "]" );
        }

        private static void SerializeDateTime( TextWriter textWriter, object o )
        {
            var dateTime = (DateTime) o;
            // Unspecified times are taken as already UTC; otherwise ToUniversalTime would treat
            // them as local and shift them by the host's offset, making the hash depend on the
            // machine.
            dateTime = (dateTime.Kind == DateTimeKind.Unspecified) ? DateTime.SpecifyKind( dateTime, DateTimeKind.Utc ) : dateTime;
            // The sortable pattern yyyy-MM-ddTHH:mm:ss has no fractional seconds, so times that
            // differ only below one second hash alike.
            var value = dateTime.ToUniversalTime( ).ToString( "s" );
            textWriter.Write( string.Format( "\"{0}\"", value ) );
        }

        /// <summary>
        /// IDictionary instances go to the key-sorted overload; any other value is passed to the
        /// overload that enumerates key/value pairs.
        /// </summary>
        private static void SerializeDictionary( TextWriter textWriter, object o )
        {
            var dictionary = o as IDictionary;
            if( dictionary != null )
            {
                SerializeDictionary( textWriter, dictionary );
                return;
            }
            SerializeDictionary( textWriter, (IEnumerable) o );
        }

        [SuppressMessage( "Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "SerializeDictionary" )]
        [SuppressMessage( "Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "KeyValuePair" )]
        private static void SerializeDictionary( TextWriter textWriter, IEnumerable dictionary )
        {
            textWriter.Write( "{" );
            var orderedDictionary = new SortedDictionary<string, object>( );
            foreach( var element in dictionary )
            {
                var type = element.GetType( );
                if( type.IsInstanceOfType( typeof (KeyValuePair<,>) ) == false )
                {
                    throw new InvalidOperationException( "SerializeDictionary expected a KeyValuePair<,>." );
                }
                var key = type.GetProperty( "Key" ).GetValue( element, null ) as string;
                if( string.IsNullOrEmpty( key ) )
                {
                    throw new InvalidOperationException( "Key is null or empty." );
                }
                var value = type.GetProperty( "Value" ).GetValue( element, null );
                textWriter.Write( string.Format( "\"{0}\":", key ) );
                SerializeValue( textWriter, value );
                orderedDictionary.Add( key, value );
            }
            var first = true;
            foreach( var element in orderedDictionary )
            {
                if( first == true )
                {
                    first = false;
                }
                else
                {
                    textWriter.Write( "," );
                }
                textWriter.Write( string.Format( "\"{0}\":", element.Key ) );
                SerializeValue( textWriter, element.Value );
            }
            textWriter.Write( "}" );
        }

        /// <summary>
        /// Keys are cast to string, so a non-string key throws InvalidCastException; they are then
        /// sorted so that insertion order never changes the output.
        /// </summary>
        private static void SerializeDictionary( TextWriter textWriter, IDictionary dictionary )
        {
            textWriter.Write( "{" );
            var keys = dictionary.Keys.Cast<string>( ).OrderBy( k => k ).ToList( );
            for( var i = 0; i < keys.Count; i++ )
            {
                if( i != 0 )
                {
                    textWriter.Write( "," );
                }
                textWriter.Write( string.Format( "\"{0}\":", keys[i] ) );
                SerializeValue( textWriter, dictionary[keys[i]] );
            }
            textWriter.Write( "}" );
        }

        /// <summary>
        /// Writes public properties as "Name":value pairs sorted by name and skips those marked
        /// HashIgnore, so reordering property declarations yields the same text.
        /// </summary>
        private static void SerializeObject( TextWriter textWriter, object o )
        {
            textWriter.Write( "{" );
            var properties = o.GetType( ).GetProperties( ).Where( p => !p.GetCustomAttributes( typeof( HashIgnoreAttribute ), false ).Any( ) ).OrderBy( p => p.Name ).ToList( );;
            var first = true;
            foreach( var property in properties )
            {
                if( first == true )
                {
                    first = false;
                }
                else
                {
                    textWriter.Write( "," );
                }
                // Each value is serialized recursively, so a nested model such as AddressModel
                // becomes a nested braced object.
                var value = property.GetValue( o, null );
                textWriter.Write( string.Format( "\"{0}\":", property.Name ) );
                SerializeValue( textWriter, value );
            }
            textWriter.Write( "}" );
        }

        /// <summary>
        /// Primitives are written with the invariant culture, so a double 1.5 is 1.5 on any machine
        /// and a bool is True or False.
        /// </summary>
        private static void SerializePrimitive( TextWriter textWriter, object o )
        {
            if (o.GetType().IsEnum)
            {
                // Enums are written as their underlying number, so renaming a member keeps the
                // hash but renumbering it changes the hash.
                textWriter.Write(((Enum)o).ToString("D"));
                return;
            }
            textWriter.Write( Convert.ToString( o, CultureInfo.InvariantCulture ) );
        }

        /// <summary>
        /// G29 drops trailing zeros, so 1.50m and 1.5m both write 1.5 and amounts that compare
        /// equal hash equal.
        /// </summary>
        private static void SerializeDecimal( TextWriter textWriter, object o )
        {
            var value = (decimal) o;
            //http://msdn.microsoft.com/en-us/library/0c899ak8.aspx#RFormatString
            textWriter.Write( value.ToString( "G29", CultureInfo.InvariantCulture ) );
        }

        /// <summary>
        /// Empty and whitespace-only strings write the same bare token as null; other strings are
        /// trimmed and quoted, so " abc " and "abc" hash the same.
        /// </summary>
        private static void SerializeString( TextWriter textWriter, object o )
        {
            var value = (string) o;
            if( string.IsNullOrWhiteSpace( value ) )
            {
                WriteEmpty( textWriter );
                return;
            }
            textWriter.Write( string.Format( "\"{0}\"", value.Trim( ) ) );
        }

        private static void WriteEmpty( TextWriter textWriter )
        {
            textWriter.Write("empty");
        }

        /// <summary>
        /// Serializes into a memory stream, hashes those bytes with SHA-1 and Base64-encodes the
        /// 20-byte digest into a 28-character string.
        /// </summary>
        public string GetHash(object value)
        {
            byte[] hash;
            using (var stream = new MemoryStream())
            using (var cryptoProvider = new SHA1CryptoServiceProvider())
            {
                // StreamWriter writes UTF-8 without a byte-order mark by default, so the hashed
                // bytes are just the UTF-8 text.
                var textWriter = new StreamWriter(stream);
                SerializeValue(textWriter, value);
                // Flush pushes buffered text into the stream; without it the hash would cover a
                // partial or empty buffer.
                textWriter.Flush();
                // ComputeHash reads from the current position, which is at the end of the stream
                // after writing.
                stream.Position = 0;
                hash = cryptoProvider.ComputeHash(stream);
            }
            return Convert.ToBase64String(hash);
        }

        /// <summary>
        /// The order of tests matters: string and dictionary are checked before collection because
        /// both are IEnumerable and would otherwise be written as element lists, and anything left
        /// over is written property by property. For new { B = 2, A = " x " } the output is
        /// {"A":"x","B":2}.
        /// </summary>
        public static void SerializeValue(TextWriter textWriter, object input)
        {
            if (input == null)
            {
                WriteEmpty(textWriter);
                return;
            }
            var type = input.GetType();

            if ((type.IsPrimitive) || type.IsEnum)
            {
                SerializePrimitive(textWriter, input);
                return;
            }
            if (type == typeof (decimal))
            {
                SerializeDecimal(textWriter, input);
                return;
            }
            if (input is DateTime)
            {
                SerializeDateTime(textWriter, input);
                return;
            }
            if (input is String)
            {
                SerializeString(textWriter, input);
                return;
            }
            if (type.IsDictionary())
            {
                SerializeDictionary(textWriter, input);
                return;
            }
            if (type.IsCollection())
            {
                SerializeCollection(textWriter, input);
                return;
            }
            SerializeObject(textWriter, input);
        }
    }
}
