/*
 * The dialog fills a cloned list from the favorites area, leaving out the "UntitledFS" entry, and
 * selects the clone whose DefaultFSID matches the area's current selection. Move, delete and the
 * recall-options window all act on these clones and the chosen selection. Changing the selection
 * raises the editability and sharing flags, which depend on the "DefaultFS" ID prefix, the Sharing
 * flag and the administrator check. Nothing reaches the favorites area until Save has checked
 * every name and passed the whole list to ReplaceFavoriteSettings.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using VALLANOR.V4DriverCommonLib.Model.JSON;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    /// <summary>
    /// View model for the dialog that edits the favorites: name, comment and sharing of the selected
    /// one, its recall options (FavoriteSettingsEditOptionsViewModel), the order, and deleting. It
    /// works on copies; OK hands them to the favorites area as one step that can be undone.
    /// </summary>
    public class FavoriteSettingsEditWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "FAVORITE_SETTINGS_EDIT_WINDOW";

        /// <summary>
        /// The favorites area that supplies the list and takes it back on Save.
        /// </summary>
        private FavoriteSettingViewModel favSettingsVM;
        private JSONFavSetting _selectedItem;
        private DelegateCommand _MoveUpCommand;
        private DelegateCommand _MoveDownCommand;
        private DelegateCommand _DeleteCommand;
        private DelegateCommand _EditOptionsCommand;

        public string FavoriteSettingsEditWindowTitle { get; set; }
        public string FavoriteSettingsName { get; set; }
        public string FavoriteSettingsSharing { get; set; }
        public string FavoriteSettingsComment { get; set; }
        public string FavoriteSettingsEditOption { get; set; }

        /// <summary>
        /// Copies of the favorites (without the untitled entry), in their order.
        /// </summary>
        public ObservableCollection<JSONFavSetting> FSList { get; private set; }

        /// <summary>
        /// The setter also raises IsSelectedEditable and IsSharingEnabled, because both are worked
        /// out from the selected item.
        /// </summary>
        public JSONFavSetting selectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                OnPropertyChanged("selectedItem");
                OnPropertyChanged("IsSelectedEditable");
                OnPropertyChanged("IsSharingEnabled");
            }
        }

        /// <summary>
        /// Presets cannot be changed; shared favorites by administrators only.
        /// </summary>
        public bool IsSelectedEditable
        {
            get
            {
                // With no selection the result is false. An entry whose ID starts with "DefaultFS"
                // is never editable, and a shared entry is editable only when
                // IsAdministrator(false) holds.
                return selectedItem != null && !selectedItem.DefaultFSID.StartsWith("DefaultFS")
                    && (!selectedItem.Sharing || IsAdministrator(false));
            }
        }

        /// <summary>
        /// Only administrators may share.
        /// </summary>
        public bool IsSharingEnabled
        {
            get { return IsSelectedEditable && IsAdministrator(false); }
        }

        public FavoriteSettingsEditWindowViewModel(FavoriteSettingViewModel fSViewModel)
            : base(WINDOW_ID)
        {
            ILocalizedStringLookup lookup = ServiceLocator.Default.GetService<ILocalizedStringLookup>();
            FavoriteSettingsEditWindowTitle = lookup.GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsEditTitle");
            FavoriteSettingsName = lookup.GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsName");
            FavoriteSettingsSharing = lookup.GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsSharing");
            FavoriteSettingsComment = lookup.GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsComment");
            FavoriteSettingsEditOption = lookup.GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsButtonEditOption");
            Title = FavoriteSettingsEditWindowTitle;

            favSettingsVM = fSViewModel;
            // Clones keep edits to the name, comment and sharing away from the area's own objects
            // until Save.
            FSList = new ObservableCollection<JSONFavSetting>(favSettingsVM.FSList
                .Where(fs => fs.DefaultFSID != "UntitledFS")
                .Select(fs => (JSONFavSetting)fs.Clone()));
            JSONFavSetting current = favSettingsVM.selectedItem;
            // The match is by DefaultFSID because the clones are different objects from the area's
            // selection. It falls back to the first entry, or to null when the list is empty.
            selectedItem = FSList.FirstOrDefault(fs => current != null && fs.DefaultFSID == current.DefaultFSID) ?? FSList.FirstOrDefault();
        }

        public ICommand MoveUpCommand
        {
            get
            {
                // Each command is created once, on first access, and then cached.
                if (_MoveUpCommand == null)
                {
                    _MoveUpCommand = new DelegateCommand(delegate(object o) { Move(-1); });
                }
                return _MoveUpCommand;
            }
        }

        public ICommand MoveDownCommand
        {
            get
            {
                if (_MoveDownCommand == null)
                {
                    _MoveDownCommand = new DelegateCommand(delegate(object o) { Move(1); });
                }
                return _MoveDownCommand;
            }
        }

        /// <summary>
        /// Deletes the selected favorite when it may be changed.
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                if (_DeleteCommand == null)
                {
                    _DeleteCommand = new DelegateCommand(
                        delegate(object o)
                        {
                            // The check happens inside the command because the command is built
                            // without a can-execute predicate.
                            if (!IsSelectedEditable)
                            {
                                return;
                            }
                            // The index is taken before removal so the selection moves to a
                            // neighbour. For example, deleting index 2 of three items leaves two,
                            // and Math.Min(2, 1) selects index 1, the new last item.
                            int index = FSList.IndexOf(selectedItem);
                            FSList.Remove(selectedItem);
                            selectedItem = FSList.Count == 0 ? null : FSList[System.Math.Min(index, FSList.Count - 1)];
                        });
                }
                return _DeleteCommand;
            }
        }

        /// <summary>
        /// Opens the recall options of the selected favorite.
        /// </summary>
        public ICommand EditOptionsCommand
        {
            get
            {
                if (_EditOptionsCommand == null)
                {
                    _EditOptionsCommand = new DelegateCommand(
                        delegate(object o)
                        {
                            if (IsSelectedEditable)
                            {
                                WindowViewModelStackController.Current.Push(new FavoriteSettingsEditOptionsViewModel(this), true);
                            }
                        });
                }
                return _EditOptionsCommand;
            }
        }

        private void Move(int step)
        {
            int index = FSList.IndexOf(selectedItem);
            // A null selection gives IndexOf -1, and moving index 0 up gives -1, so both cases do
            // nothing; the last item moved down is ignored too.
            if (index < 0 || index + step < 0 || index + step >= FSList.Count)
            {
                return;
            }
            // Move keeps the same object, so the selection follows the moved favorite.
            FSList.Move(index, index + step);
        }

        /// <summary>
        /// Checks the names as the favorites area does, then hands the favorites over and closes.
        /// A rejected name leaves the dialog open with that favorite selected.
        /// </summary>
        public override void Save()
        {
            foreach (JSONFavSetting fs in FSList)
            {
                // Presets are not checked themselves, but they still count as "other" in another
                // entry's duplicate check.
                if (fs.DefaultFSID.StartsWith("DefaultFS"))
                {
                    continue;
                }
                // Only entries with the same Sharing value clash, so a shared and a private
                // favorite may have the same name. The != compares references, which works because
                // each clone is its own object.
                bool duplicate = FSList.Any(other => other != fs && other.Sharing == fs.Sharing && other.DisplayName == fs.DisplayName);
                if (string.IsNullOrWhiteSpace(fs.DisplayName) || fs.DisplayName == FavoriteSettingViewModel.UntitledString || duplicate)
                {
                    // Selecting the rejected favorite shows the user which one failed.
                    selectedItem = fs;
                    // When a name is both a duplicate and invalid, the duplicate message wins and
                    // adds the name label and the name.
                    string message = duplicate
                        ? ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("DUPLICATE_ALERT") + "\n\n" + FavoriteSettingsName + " : " + fs.DisplayName
                        : ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("FS_UNTITLED_ERROR");
                    ServiceLocator.Default.GetService<IMessageHandler>().ShowWarningMessage(message,
                        ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"));
                    // The loop stops at the first failure, so nothing is handed over.
                    return;
                }
            }
            // The list goes over in its current order, and the dialog then closes through Close
            // rather than the base Save.
            favSettingsVM.ReplaceFavoriteSettings(FSList);
            this.Close();
        }
    }
}
