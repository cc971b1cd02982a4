namespace Brimeto.Ems.Cross
{
    using System;

    /// <summary>
    /// Base of managers, services and layers: Dispose runs ReleaseManagedResources once, then
    /// ReleaseUnmanagedResources; the finalizer runs only the unmanaged part.
    /// </summary>
    [Code(Developers.Peter)]
    public abstract class DisposableObject : IDisposableEx
    {
        public bool IsDisposed { get; private set; }

        ~DisposableObject()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            if (disposing)
                ReleaseManagedResources();
            ReleaseUnmanagedResources();
        }

        /// <summary>
        /// A logger tagged with this object's type.
        /// </summary>
        protected ILogger Logger()
        {
            return Log.Logger(this);
        }

        protected virtual void ReleaseManagedResources()
        {
        }

        protected virtual void ReleaseUnmanagedResources()
        {
        }
    }
}
