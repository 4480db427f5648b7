/*
 * Shows the wait cursor on an element for the life of a using block, and on Dispose puts back the
 * cursor it replaced; the message is not used.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace ReflectionStudio.Core.Helpers
{
    public class LongOperation : IDisposable
    {
        private FrameworkElement owner;
        private Cursor previous;

        public LongOperation(FrameworkElement owner, string message)
        {
            this.owner = owner;
            this.previous = owner.Cursor;
            owner.Cursor = Cursors.Wait;
        }

        public void Dispose()
        {
            owner.Cursor = previous;
        }
    }
}
