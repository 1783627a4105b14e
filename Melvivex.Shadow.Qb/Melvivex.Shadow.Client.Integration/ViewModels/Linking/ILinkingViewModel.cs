/*
 * Binding surface for a linking screen. It gives the text for the header, the page, the complete
 * button and the unlinked and available columns, plus cancel and complete commands and the rows of
 * unlinked entities to link. It raises both property-changing and property-changed notifications.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Integration.ViewModels.Linking
{
    public interface ILinkingViewModel : INotifyPropertyChanging, INotifyPropertyChanged
    {
        string HeaderText { get; }
        string PageCopy { get; }
        string CompleteCommandCopy { get; }
        string UnlinkedHeader { get; }
        string AvailableHeader { get; }
        ICommand CancelCommand { get; }
        ICommand CompleteCommand { get;}
        IEnumerable<LinkEntityViewModel<IUnlinkedEntity, IUnlinkedEntity>> UnlinkedViewEntities { get; }
    }
}
