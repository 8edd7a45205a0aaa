/*
 * A view model for one clone source entry, which is identified by a native handle and reads and
 * writes its data through the bridge. Name goes to the bridge on every get and set. Image fetches
 * a thumbnail from the bridge on the first read and keeps it. Setting Image drops that cached
 * thumbnail, and the change notification makes bindings read a fresh one.
 */
namespace Cyrofen.Painter.Framework.Win.Assembly
{
    using System;
    using System.ComponentModel;
    using System.Windows.Media;

    using Cyrofen.Painter.Framework.Win.Assembly.CustomControls;
    using Cyrofen.Painter.Framework.Win.Assembly.Utility;

    using Documents;

    public class CloneSourceItemViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// This handle is passed unchanged to every bridge call and is never read here.
        /// </summary>
        protected IntPtr _uniqueID;
        protected ICloneSourceViewBridge _cloneSourceViewBridge;

        /// <summary>
        /// It stays null until Image is first read, and the Image setter resets it to null.
        /// </summary>
        protected ImageBufferThumbnail _thumbnailCloneSourceCache = null;

        public CloneSourceItemViewModel(IntPtr uniqueID, ICloneSourceViewBridge cloneSourceViewBridge)
        {
            _uniqueID = uniqueID;
            _cloneSourceViewBridge = cloneSourceViewBridge;
        }

        public String Name
        {
            get
            {
                // The name is not cached, so every read asks the bridge.
                return _cloneSourceViewBridge.GetItemName(_uniqueID);
            }
            set
            {
                _cloneSourceViewBridge.SetItemName(_uniqueID, value);
                // The event is raised after the bridge is updated, so a listener that re-reads
                // Name gets the new value.
                OnPropertyChanged("Name");
            }
        }

        public ImageSource Image
        {
            get
            {
                if (_thumbnailCloneSourceCache == null)
                {
                    _thumbnailCloneSourceCache = _cloneSourceViewBridge.GetImage(_uniqueID);
                }
                return _thumbnailCloneSourceCache.Source;
            }

            set
            {
                // The assigned value is ignored, because setting Image only invalidates the cache
                // so the next read fetches a new thumbnail.
                _thumbnailCloneSourceCache = null;
                OnPropertyChanged("Image");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public void SetSelected(Boolean selected)
        {
            // No PropertyChanged is raised here, because selection state lives on the bridge.
            _cloneSourceViewBridge.SetSelected(_uniqueID, selected);
        }
    }
}
