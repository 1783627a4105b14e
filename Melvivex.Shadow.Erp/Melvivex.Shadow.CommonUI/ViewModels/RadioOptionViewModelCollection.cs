/*
 * Keeps a set of radio options in step: each option knows its owning collection, and selecting one
 * clears every other option there. The collection's Add overload builds options owned by itself.
 */
namespace Melvivex.Shadow.CommonUI.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using GalaSoft.MvvmLight;

    /// <summary>
    /// Options of which exactly one is chosen, shown as radio buttons.
    /// </summary>
    public class RadioOptionViewModelCollection : ObservableCollection<RadioOptionViewModel>
    {
        public void Add(string header, string description, Func<string> value)
        {
            // The value function is called once, here, so the option keeps the string it returned
            // at add time. New options start unselected.
            Add(new RadioOptionViewModel(this, header, description, value()));
        }
    }

    public class RadioOptionViewModel : ObservableObject
    {
        private readonly RadioOptionViewModelCollection _owner;
        private bool _isSelected;

        public RadioOptionViewModel(RadioOptionViewModelCollection owner, string header, string description, string value)
        {
            _owner = owner;
            Header = header;
            Description = description;
            Value = value;
        }

        public string Header { get; private set; }

        public string Description { get; private set; }

        public string Value { get; private set; }

        /// <summary>
        /// Choosing this option clears the others.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // The others are cleared before this option is set, and clearing them does not
                // recurse because a false value skips this loop. Setting false touches only this
                // option, so none may end up selected.
                if (value)
                {
                    foreach (var option in _owner)
                    {
                        if (option != this)
                        {
                            option.IsSelected = false;
                        }
                    }
                }

                Set(() => IsSelected, ref _isSelected, value);
            }
        }

        public void Select()
        {
            IsSelected = true;
        }
    }
}
