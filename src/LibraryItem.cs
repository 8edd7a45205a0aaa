/*
 * Keeps only the item's ID and its bridge and caches no name. Every read of Name asks the bridge,
 * and every write goes to the bridge before PropertyChanged is raised. Bindings then read the name
 * back through the getter and show whatever the bridge now holds.
 */
namespace Cyrofen.Painter.Framework.Win.Assembly
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// One item of a library view; its name goes through the bridge keyed by the item's ID.
    /// </summary>
    public class LibraryItem : INotifyPropertyChanged
    {
        protected IntPtr _uniqueID;
        protected ILibraryViewBridge _libraryViewBridge;

        public LibraryItem(IntPtr uniqueID, ILibraryViewBridge libraryViewBridge)
        {
            _uniqueID = uniqueID;
            _libraryViewBridge = libraryViewBridge;
        }

        public IntPtr UniqueID
        {
            get
            {
                return _uniqueID;
            }
        }

        public String Name
        {
            get
            {
                return _libraryViewBridge.GetItemName(_uniqueID);
            }
            set
            {
                _libraryViewBridge.SetItemName(_uniqueID, value);
                // Raised for every write, even when the bridge stores the same name again.
                OnPropertyChanged("Name");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
