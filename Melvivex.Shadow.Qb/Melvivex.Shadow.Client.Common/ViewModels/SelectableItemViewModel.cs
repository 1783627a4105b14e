using System.ComponentModel;
using GalaSoft.MvvmLight;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Common.ViewModels
{
    /// <summary>
    /// One row of a selection list: the document, whether the user picked it, and whether its
    /// child lines are there and shown.
    /// </summary>
    public class SelectableItemViewModel<T> : ObservableObject where T : IExcludableDocument
    {
        private bool _selected;
        private bool _showChildren;

        public SelectableItemViewModel(T item, bool hasChildren, bool showChildren)
        {
            Item = item;
            HasChildren = hasChildren;
            _showChildren = showChildren;
            // The row's IsValid is the item's, so a validity change the item reports is the row's too.
            if (item is INotifyPropertyChanged notifyingItem)
                notifyingItem.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(IsValid)) RaisePropertyChanged(() => IsValid); };
        }

        public T Item { get; private set; }

        public bool HasChildren { get; private set; }

        public bool ShowChildren
        {
            get { return _showChildren; }
            set
            {
                if (_showChildren == value) return;
                _showChildren = value;
                RaisePropertyChanged(() => ShowChildren);
            }
        }

        public bool Selected
        {
            get { return _selected; }
            set
            {
                if (_selected == value) return;
                _selected = value;
                RaisePropertyChanged(() => Selected);
            }
        }

        public bool IsValid
        {
            get { return Item.IsValid; }
        }

        public bool IsExcluded
        {
            get { return Item.IsExcluded; }
            set
            {
                if (Item.IsExcluded == value) return;
                Item.IsExcluded = value;
                RaisePropertyChanged(() => IsExcluded);
            }
        }
    }
}
