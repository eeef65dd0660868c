/*
 * Holds one hotkey entry's name, ID, HK_PrimKeys value, Key and activated flag, and raises
 * PropertyChanged with the property's name when a setter notifies, so bound views can refresh.
 */
using System.ComponentModel;
using System.Windows.Input;

namespace Tellevio.Vision7
{
    public class HotkeysItem : INotifyPropertyChanged
    {
        public string Name
        {
            get { return _Name; }
            // Unlike the Primkeys, Key and Activated setters, this one raises PropertyChanged even
            // when the new name equals the old one.
            set
            {
                _Name = value;
                NotifyPropertyChanged("Name");
            }
        }

        public HK_PrimKeys Primkeys
        {
            get { return _PrimKeys; }
            set
            {
                // When the value is unchanged, both the store and the notification are skipped, so
                // reassigning the same value raises no event.
                if (_PrimKeys != value)
                {
                    _PrimKeys = value;
                    NotifyPropertyChanged("Primkeys");
                }
            }
        }

        public Key Key
        {
            get { return _Key; }
            set
            {
                if (_Key != value)
                {
                    _Key = value;
                    NotifyPropertyChanged("Key");
                }
            }
        }

        public bool Activated
        {
            get { return _Activated; }
            set
            {
                if (_Activated != value)
                {
                    _Activated = value;
                    NotifyPropertyChanged("Activated");
                }
            }
        }

        public uint ID
        {
            get { return _ID; }
            // Like Name, this setter notifies on every assignment, including one that repeats the
            // current ID.
            set
            {
                _ID = value;
                NotifyPropertyChanged("ID");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            // With no handler attached, nothing is raised and the new value is simply kept.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private uint _ID;
        private string _Name;
        private HK_PrimKeys _PrimKeys;
        private Key _Key;
        private bool _Activated;
    }
}
