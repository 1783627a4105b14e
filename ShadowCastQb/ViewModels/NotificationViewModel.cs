/*
 * An empty NotificationObject subclass that adds no members of its own.
 */
using Microsoft.Practices.Prism.ViewModel;

namespace Melvivex.ShadowCastQb.ViewModels {
    public class NotificationViewModel : NotificationObject {}
}
