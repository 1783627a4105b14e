namespace Melvivex.Shadow.CommonUI
{
    using System.Windows;

    /// <summary>
    /// The modal windows open one above another; the top one is <see cref="CurrentWindow"/>.
    /// </summary>
    public interface IModalViewStack
    {
        Window CurrentWindow { get; }

        void Push(Window window);

        void Pop();
    }
}
