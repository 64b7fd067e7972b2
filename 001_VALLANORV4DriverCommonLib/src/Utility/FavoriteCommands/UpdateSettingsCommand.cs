using VALLANOR.V4DriverCommonLib.Model.JSON;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace VALLANOR.V4DriverCommonLib.Utility.FavoriteCommands
{
    /// <summary>
    ///  Command to help update settings in the favorite
    /// </summary>
    internal class UpdateSettingsCommand : IUndoableCommand<ObservableCollection<JSONFavSetting>>
    {
        #region Fields

        /// <summary>
        /// ObservableCollection of JSONFavSetting containing values for udo operation
        /// </summary>
        private ObservableCollection<JSONFavSetting> _Value;
        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets ObservableCollection of JSONFavSetting containing values for udo operation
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

        #region  Constructors

        public UpdateSettingsCommand()
        {
        }

        public UpdateSettingsCommand(ObservableCollection<JSONFavSetting> value)
        {
            // Unlike the other favourite commands, this one clones every setting. Later edits to
            // the live items therefore cannot change the snapshot that Undo restores.
            List<JSONFavSetting> newList = value.Select((objEntity) => (JSONFavSetting)objEntity.Clone()).ToList<JSONFavSetting>();
            _Value = new ObservableCollection<JSONFavSetting>(newList);           
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Passes collection to perform function
        /// </summary>
        /// <param name="inCol">ObservableCollection of JSONFavSetting to cache</param>
        /// <returns>ObservableCollection of JSONFavSetting</returns>
        public ObservableCollection<JSONFavSetting> Do(ObservableCollection<JSONFavSetting> inCol)
        {
            return inCol;
        }

        /// <summary>
        /// Undoes last update by restoring last state of collection
        /// </summary>
        /// <param name="inCol">ObservableCollection of JSONFavSetting</param>
        /// <returns>ObservableCollection of JSONFavSetting</returns>
        public ObservableCollection<JSONFavSetting> Undo(ObservableCollection<JSONFavSetting> inCol)
        {
            // This returns a new collection holding the cloned items. The clones themselves are
            // shared with the snapshot, not copied again.
            inCol = new ObservableCollection<JSONFavSetting>(Value);
            return inCol;
        }

        #endregion Methods
    }
}
