/*
 * Turns an XML element into a ParseResult: an optional checkpointToken attribute becomes
 * Checkpoint, and the element's subtree becomes a materialized Items list.
 */
using Melvivex.Extensions;
using System;
using System.Linq;
using System.Xml;
using System.Diagnostics.CodeAnalysis;

namespace Melvivex.Shadow.Dynamics.Parsers
{
    public class GpParser<T> :IParser<T> where T:class
    {
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
        public ParseResult<T> Parse(XmlReader xmlReader)
        {
            var result = new ParseResult<T>();
            // A null reader yields Success false and null Items.
            if (xmlReader == null) return result;

            if (xmlReader.HasAttributes)
            {
                if (xmlReader.MoveToAttribute("checkpointToken"))
                {
                    // Non-numeric text throws here, before Success is set.
                    var checkpoint = Convert.ToInt64(xmlReader.Value);
                    result.Checkpoint = checkpoint;
                }

                // Moves back from the attribute node to its element so the subtree read starts
                // there.
                xmlReader.MoveToElement();
            }

            result.Items = xmlReader.GetSubtreeAsEnumerable<T>().ToList();
            result.Success = true;

            return result;
        }

       
    }


    public class ParseResult<T>
    {
        public bool Success { get; set; }

        public long Checkpoint { get; set; }

        public System.Collections.Generic.IEnumerable<T> Items { get; set; }
    }
}
