using System;
using Windows.Devices.Enumeration;

namespace WelraRix
{
    public partial class CWFDConnector
    {
        #region Functions

        /// <summary>
        /// Detaches the handlers, stops a watcher that is still running and drops it, so no more
        /// callbacks arrive and the next StartWatcher builds a fresh one through createWatcher.
        /// </summary>
        private void RemoveWatcher()
        {
            if (_deviceWatcher == null)
            {
                return;
            }
            _deviceWatcher.Added -= OnDeviceAdded;
            _deviceWatcher.Removed -= OnDeviceRemoved;
            _deviceWatcher.Updated -= OnDeviceUpdated;
            _deviceWatcher.EnumerationCompleted -= OnEnumerationCompleted;
            _deviceWatcher.Stopped -= OnStopped;
            if (_deviceWatcher.Status == DeviceWatcherStatus.Started || _deviceWatcher.Status == DeviceWatcherStatus.EnumerationCompleted)
            {
                _deviceWatcher.Stop();
            }
            _deviceWatcher = null;
            Console.WriteLine("[INFO] RemoveWatcher");
        }

        #endregion
    }
}
