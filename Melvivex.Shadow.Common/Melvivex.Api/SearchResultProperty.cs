/*
 * A property of a search hit: its name, types, value and whether and how it matched, with segments
 * giving a start and length within the matched text.
 */
namespace Melvivex.Api
{
    using System.Collections.Generic;

    public class SearchResultProperty
    {
        public string Name { get; set; }

        public string DocumentType { get; set; }

        public string Type { get; set; }

        public object Value { get; set; }

        public bool IsMatchingValue { get; set; }

        public string MatchingValue { get; set; }

        public ICollection<MatchSegment> MatchingSegments { get; set; }
    }

    public class MatchSegment
    {
        public int Start { get; set; }

        public int Length { get; set; }
    }
}
