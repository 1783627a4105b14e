namespace Melvivex.Shadow.CommonUI.ViewModels
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using GalaSoft.MvvmLight.Messaging;

    /// <summary>
    /// A menu whose items are added, replaced by key and removed while the program runs.
    /// </summary>
    public class MenuViewModel : ShadowViewModelBase
    {
        public MenuViewModel(IMessenger messenger)
            : base(messenger)
        {
            Items = new ObservableCollection<MenuItem>();
        }

        public ObservableCollection<MenuItem> Items { get; private set; }

        /// <summary>
        /// Puts the item in place of the one with its key, or at the end when there is none.
        /// </summary>
        public void AddOrUpdateMenuItem(MenuItem menuItem)
        {
            var existing = Items.FirstOrDefault(x => !x.IsSeparator && x.Key == menuItem.Key);
            if (existing == null)
            {
                Items.Add(menuItem);
                return;
            }

            Items[Items.IndexOf(existing)] = menuItem;
        }

        public void RemoveMenuItem(MenuItem menuItem)
        {
            var existing = Items.FirstOrDefault(x => !x.IsSeparator && x.Key == menuItem.Key);
            if (existing != null)
            {
                Items.Remove(existing);
            }
        }

        public void AddSeparator()
        {
            Items.Add(new SeparatorMenuItem());
        }

        private class SeparatorMenuItem : MenuItem
        {
            public SeparatorMenuItem()
                : base(null, null)
            {
                IsSeparator = true;
            }
        }
    }
}
