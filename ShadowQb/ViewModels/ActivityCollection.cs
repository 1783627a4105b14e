/*
 * Observable collection of activity view models for WPF binding; its constructors either start
 * empty or copy the items of a given list or sequence.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Melvivex.Shadow.Client.Integration.ViewModels;

namespace Melvivex.Shadow.ViewModels
{
    public class ActivityCollection : ObservableCollection<ActivityViewModel>
    {
        public ActivityCollection()
        {
        }

        public ActivityCollection(List<ActivityViewModel> list) : base(list)
        {
        }

        public ActivityCollection(IEnumerable<ActivityViewModel> collection) : base(collection)
        {
        }
    }
}
