/*
 * Exposes a library item whose primary and secondary images come from a recent-item bridge. Each
 * image getter asks the bridge again using the item's ID. Each setter ignores the value and only
 * raises PropertyChanged, so bound views re-read the getter.
 */
namespace Cyrofen.Painter.Framework.Win.Assembly
{
    using System;
    using System.Windows.Media;

    public class RecentItem : LibraryItem
    {
        /// <summary>
        /// The same bridge passed to the base, kept with its recent-item type for the image calls.
        /// </summary>
        protected IRecentItemViewBridge _recentItemViewBridge;

        public RecentItem(IntPtr uniqueID, IRecentItemViewBridge libraryViewBridge) : base(uniqueID, libraryViewBridge)
        {
            _recentItemViewBridge = libraryViewBridge;
        }

        //------------------------------ 
        // 
        //  PrimaryImage Property 
        // 
        //------------------------------ 
        /// <summary> 
        ///  PrimaryImage Property.
        /// </summary>
        /// <date>   2015-08-18 </date> 
        /// <value> The Image Source </value> 
        public ImageSource PrimaryImage 
        { 
           get { return _recentItemViewBridge.GetPrimaryImage(_uniqueID); }
           // Assigning any value, even null, only triggers a refresh from the bridge.
           set { this.OnPropertyChanged("PrimaryImage"); }
        }

        //------------------------------ 
        // 
        //  SecondaryImage Property 
        // 
        //------------------------------ 
        /// <summary> 
        ///  SecondaryImage Property.
        /// </summary>
        /// <date>   2015-08-18 </date> 
        /// <value> The Image Source </value> 
        public ImageSource SecondaryImage 
        { 
           get { return _recentItemViewBridge.GetSecondaryImage(_uniqueID); }
           set { this.OnPropertyChanged("SecondaryImage"); }
        }
    }
}
