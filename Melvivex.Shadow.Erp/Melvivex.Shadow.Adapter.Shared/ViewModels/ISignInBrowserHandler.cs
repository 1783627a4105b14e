/*
 * Contract for a sign-in browser handler: it is given callbacks to navigate and to read the
 * current URI, and it receives navigation events.
 */
using System;
using Melvivex.Shadow.CommonUI.Controls;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels
{
    public interface ISignInBrowserHandler
    {
        void InitializeHandler(Action<Uri> navigationCallback, Func<Uri> currentUriCallback);

        void HandleNavigation(BrowserNavigatingEventArgs e);

        void HandleNavigationCompleted(Uri url, string windowTitle, string content);
    }
}
