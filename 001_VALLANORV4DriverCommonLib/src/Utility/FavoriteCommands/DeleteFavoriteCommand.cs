using VALLANOR.V4DriverCommonLib.Model.JSON;
using System.Collections.ObjectModel;

namespace VALLANOR.V4DriverCommonLib.Utility.FavoriteCommands
{
    /// <summary>
    /// Command to help delete favorite
    /// </summary>
    internal class DeleteFavoriteCommand : IUndoableCommand<ObservableCollection<JSONFavSetting>>
    {
        #region Fields

        /// <summary>
        /// ObservableCollection of JSONFavSetting containing cached values for undo operation
        /// </summary>
        private ObservableCollection<JSONFavSetting> _Value;
        
        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets ObservableCollection of JSONFavSetting containing cached values for undo operation
        /// </summary>
        public ObservableCollection<JSONFavSetting> Value
        {
            get
            {
                return _Value;
            }
            set
            {
                _Value = value;
            }
        }

        #endregion Properties

        #region Constructors

        public DeleteFavoriteCommand()
        {
        }

        public DeleteFavoriteCommand(ObservableCollection<JSONFavSetting> value)
        {
            _Value = value;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Passes collection to perform function
        /// </summary>
        /// <param name="inCol">ObservableCollection of JSONFavSetting to cache</param>
        /// <returns>ObservableCollection of FavSettings</returns>
        public ObservableCollection<JSONFavSetting> Do(ObservableCollection<JSONFavSetting> inCol)
        {
            // Do returns the collection unchanged. The snapshot for undo is whatever was passed to
            // the constructor or set on Value.
            return inCol;
        }

        /// <summary>
        /// Undoes last update by restoring last state of collection
        /// </summary>
        /// <param name="inCol">ObservableCollection of JSONFavSetting</param>
        /// <returns>ObservableCollection of JSONFavSetting</returns>
        public ObservableCollection<JSONFavSetting> Undo(ObservableCollection<JSONFavSetting> inCol)
        {
            // Undo ignores its argument and returns a new collection holding the snapshot's items.
            // Value is stored by reference, so later changes made to that collection also change
            // what is restored. Value must not be null.
            inCol = new ObservableCollection<JSONFavSetting>(Value);
            return inCol;
        }

        #endregion Methods
    }
}
