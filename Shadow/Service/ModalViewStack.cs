/*
 * Tracks the open modal windows as a stack and broadcasts a ModalStateChangedMessage through the
 * injected messenger after every push or pop. CurrentWindow is always the most recently pushed
 * window that is still on the stack.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.BusEvents;
using Melvivex.Shadow.CommonUI;
using GalaSoft.MvvmLight.Messaging;

namespace Melvivex.Shadow.Service
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
    public class ModalViewStack : IModalViewStack
    {
        private readonly IMessenger _messenger;
        private readonly Stack<Window> _stack = new Stack<Window>();

        public ModalViewStack(IMessenger messenger)
        {
            messenger.RequireNotNull("messenger");
            _messenger = messenger;
        }

        public Window CurrentWindow
        {
            // Returns null instead of throwing when no modal window is open.
            get { return !_stack.Any() ? null : _stack.Peek(); }
        }

        public void Push(Window window)
        {
            window.RequireNotNull("window");
            _stack.Push(window);
            _messenger.Send(new ModalStateChangedMessage());
        }

        /// <summary>
        /// Requires at least one pushed window, because Stack.Pop throws InvalidOperationException
        /// on an empty stack; no window argument is checked, so the top one is always removed.
        /// </summary>
        public void Pop()
        {
            _stack.Pop();
            _messenger.Send(new ModalStateChangedMessage());
        }
    }
}
