/*
 * Looks up page view models by name through the delegate given at construction, passing the name
 * straight through without caching or checks.
 */
using System;
using Microsoft.Practices.Prism.ViewModel;

namespace Melvivex.ShadowCastQb.UI
{
    public class PageFactory
    {
        readonly Func<string, NotificationObject> _viewFactory;

        public PageFactory( Func<string, NotificationObject> viewFactory )
        {
            _viewFactory = viewFactory;
        }

        public NotificationObject Resolve( string name )
        {
            return _viewFactory( name );
        }
    }
}
