/*
 * Holds one partition's display data for binding. Only Name raises PropertyChanged, so changes to
 * the other properties after binding are not pushed to a bound view.
 */
using System;
using System.ComponentModel;

namespace AnyDataRecovery.Manager
{
    [Serializable]
    public class adrPartitionDataInfo : INotifyPropertyChanged
    {
        public int Index { get; set; }
        private string name = "";
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                // The event fires only when a handler is attached, and the "Name" string must
                // match the property for bindings to refresh.
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Name"));
            }
        }
        public string FileSystemType { get; set; }
        public bool IsSystemPartition { get; set; }
        public string DriveLetter { get; set; }
        public string TotoalSize { get; set; }
        public string FreeSize { get; set; }
        public double AvailableRate { get; set; }
        public int VolumeType { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
