// Stand-in for WPF's System.Windows.ResourceDictionary (PresentationFramework), which Mono does not
// have: the members the modules name when they merge their templates.
using System.Collections.ObjectModel;

namespace System.Windows
{
    public class ResourceDictionary
    {
        public Uri Source { get; set; }

        public Collection<ResourceDictionary> MergedDictionaries { get; } = new Collection<ResourceDictionary>();
    }
}
