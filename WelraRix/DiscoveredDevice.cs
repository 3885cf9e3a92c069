/*
 * Wraps a Windows DeviceInformation so a list can show its name with its pairing state, and raises
 * a DisplayName change notice whenever an enumeration update is applied.
 */
using System.ComponentModel;
using Windows.Devices.Enumeration;

namespace WelraRix
{
    public class DiscoveredDevice : INotifyPropertyChanged
    {
        public DeviceInformation DeviceInfo { get; private set; }

        public DiscoveredDevice(DeviceInformation deviceInfo)
        {
            this.DeviceInfo = deviceInfo;
        }

        public string DisplayName
        {
            get
            {
                return this.DeviceInfo.Name + " - " + (this.DeviceInfo.Pairing.IsPaired ? "Paired" : "Unpaired");
            }
        }

        public override string ToString()
        {
            return this.DisplayName;
        }

        public void UpdateDeviceInfo(DeviceInformationUpdate update)
        {
            this.DeviceInfo.Update(update);
            // DisplayName is computed from Name and Pairing on each read, so announcing it lets
            // bound views re-read the updated values.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DisplayName"));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
