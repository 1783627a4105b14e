namespace Melvivex.Shadow.CommonUI.Wpf
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// Shows a mouse cursor over the whole program until disposed, then the one shown before:
    /// <c>using (WithCursor.Wait()) { ... }</c>.
    /// </summary>
    public sealed class WithCursor : IDisposable
    {
        private readonly Cursor _previous;

        private WithCursor(Cursor cursor)
        {
            _previous = Mouse.OverrideCursor;
            Mouse.OverrideCursor = cursor;
        }

        public static WithCursor Wait()
        {
            return new WithCursor(Cursors.Wait);
        }

        public static WithCursor Arrow()
        {
            return new WithCursor(Cursors.Arrow);
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = _previous;
        }
    }
}
