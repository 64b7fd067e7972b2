/*
 * Drives the watermark editing window. It keeps the watermark definitions (WatermarkList), a
 * parallel list-box collection of name, sharing flag and order, and printer settings that the form
 * binds to for the selected watermark. SelectedWatermark indexes both lists, which stay aligned
 * because both are sorted by order and numbered from zero. Selecting another item validates the
 * form, writes it into the outgoing watermark via SaveSettings, then reloads the form via
 * UpdateUISettings, with flags choosing which of these steps run. Add, delete, default and cancel
 * act on the same lists, VerifyCount gates controls by count and role, and saveLists encodes the
 * list or hands it back.
 */
using VALLANOR.V4DriverCommonLib.Model.JSON;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Model;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Utility;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    /// <summary>
    /// Each constructor call registers the new object as the shared instance. Save, Cancel, Default
    /// and Cleanup from WindowViewModel are overridden near the end of the class.
    /// </summary>
    public class WatermarkWindowViewModel : WindowViewModel
    {
        /// <summary>
        /// The shared WatermarkWindowViewModel used by all windows that need the watermark list.
        /// </summary>
        private static WatermarkWindowViewModel _instance;

        /// <summary>
        /// Callbacks supplied by the view through the two setters below. They are invoked with ?.
        /// from error-dialog callbacks so that focus returns to the name box or the text box; left
        /// unset they do nothing.
        /// </summary>
        private Action FocusSelectedTextBox;
        private Action FocusWmTextTextBox;

        /// <summary>
        /// Returns the most recently constructed view model, because every constructor overwrites
        /// _instance. It is null until one has been built.
        /// </summary>
        public static WatermarkWindowViewModel GetInstance()
        {
            return _instance;
        }

        public void SetFocusSelectedTextBoxAction(Action action)
        {
            FocusSelectedTextBox = action;
        }

        public void SetFocusWmTextTextBoxAction(Action action)
        {
            FocusWmTextTextBox = action;
        }

        #region ToolTipMessages
        /// <summary>
        /// Assigned in LoadToolTipMessages at the very end of the constructor, so both are null
        /// while the earlier construction steps run.
        /// </summary>
        public ToolTipMessageHelper AddTooltipMessage { get; set; }
        public ToolTipMessageHelper DeleteTooltipMessage { get; set; }
        #endregion

        #region Watermark List Box Items
        /// <summary>
        /// WatermarkListBoxItems contains the items in the list box. When the ObserveableCollection's items are added/removed, the list box is updated. 
        /// </summary>
        public class WatermarkListBoxItem : ViewModelBase
        {
            private string _WatermarkName;
            public string WatermarkName
            {
                get { return _WatermarkName; }
                set
                {
                    _WatermarkName = value;
                    // Let the WatermarkListBoxItemSource null setting be propagated to this model
                    OnPropertyChanged("WatermarkName");
                }
            }
            private bool _WatermarkSharing;
            public bool WatermarkSharing
            {
                get { return _WatermarkSharing; }
                set
                {
                    _WatermarkSharing = value;
                    // Let the WatermarkListBoxItemSource null setting be propagated to this model
                    OnPropertyChanged("WatermarkSharing");
                }
            }
            private int _order;
            public int Order
            {
                get { return _order; }
                set
                {
                    _order = value;
                    // Let the WatermarkListBoxItemSource null setting be propagated to this model
                    OnPropertyChanged("Order");
                }
            }


            /// <summary>
            /// Setting this to true is how an item asks the window to run SaveOrder.
            /// WatermarkListBoxItem_PropertyChanged does that and then clears the flag again.
            /// </summary>
            private bool _dirtyFlag;
            public bool DirtyFlag
            {
                get { return _dirtyFlag; }
                set
                {
                    _dirtyFlag = value;
                    OnPropertyChanged("DirtyFlag");
                }
            }
            /// <summary>
            /// Leaves Order at zero; AddWatermark assigns it after construction. DirtyFlag is set
            /// here before any handler is attached, so a true value does not trigger SaveOrder at
            /// this point.
            /// </summary>
            public WatermarkListBoxItem(string watermarkName, bool watermarkSharing, bool dirtyFlag = false)
            {
                this.WatermarkName = watermarkName;
                this.WatermarkSharing = watermarkSharing;
                this.DirtyFlag = dirtyFlag;
            }

            /// <summary>
            /// Used when loading, so each item's Order matches the renumbered JSON order from the
            /// start.
            /// </summary>
            public WatermarkListBoxItem(string watermarkName, bool watermarkSharing, int order, bool dirtyFlag = false)
            {
                this.WatermarkName = watermarkName;
                this.WatermarkSharing = watermarkSharing;
                this.Order = order;
                this.DirtyFlag = dirtyFlag;
            }
        }

        /// <summary>
        /// Only a change to true matters: it copies list-box orders into the JSON list and then
        /// resets the flag. The reset raises the event again, but with false, so the handler does
        /// not recurse.
        /// </summary>
        private void WatermarkListBoxItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            WatermarkListBoxItem item = sender as WatermarkListBoxItem;
            if (e.PropertyName == "DirtyFlag" && item != null && item.DirtyFlag)
            {
                SaveOrder();
                item.DirtyFlag = false;
            }
        }

        // Used by edit mode, to determine if the boxes are locked or not.
        public bool EditingWaterMark { get; set; }
        /// <summary>
        /// Cleared when CanEditName rejects a name, and set back to true at the end of every
        /// non-initial, non-editing selection change.
        /// </summary>
        private bool CheckWatermarkName = true;
        /// <summary>
        /// Validates newName against the other items, passing the selected item's Order so the item
        /// is not counted as its own duplicate. On rejection the rejected text is remembered in
        /// WatermarkCurrentEditName, so Save and DeleteWatermark validate that text rather than the
        /// stored name. On success the remembered text is cleared.
        /// </summary>
        public bool CanEditName(string currNameValue, string newName)
        {
            if (!IsWatermarkNameValid(newName, SelectedWatermarkListBoxItem.Order, currNameValue))
            {
                WatermarkCurrentEditName = newName;
                CheckWatermarkName = false;
                return false;
            }
            WatermarkCurrentEditName = "";
            return true;
        }
        /// <summary>
        /// Holds the last rejected name. When it is cleared, Save and DeleteWatermark first fill it
        /// with the selected item's name and then validate that.
        /// </summary>
        private string WatermarkCurrentEditName = "";

        /// <summary>
        /// Returns false, after showing a dialog, for a null or empty name or for a name equal to
        /// another item's name. An item whose Order equals order is the one being edited and is
        /// skipped. Example: with 'Draft' at order 0 and 'Draft 2' at order 1, checking 'Draft' for
        /// order 1 finds item 0 and fails, while checking it for order 0 passes. CurrNameValue only
        /// feeds the alert text.
        /// </summary>
        private bool IsWatermarkNameValid(string NewNameValue, int order, string CurrNameValue = "")
        {
            #region Check name characters
            if (string.IsNullOrEmpty(NewNameValue))
            {
                ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorNoInputMessage(WatermarkWindowTitle + " - " + WatermarkNameTitle,
                    (MessageDialogResult result) =>
                    {
                        FocusSelectedTextBox?.Invoke();
                    });
                return false;
            }
            #endregion
            #region Check for duplicates
            // The Contains filter only narrows the candidates, since substrings pass it. The loop
            // below then requires an exact, case-sensitive match.
            ObservableCollection<WatermarkListBoxItem> WatermarkListBoxItemList = new ObservableCollection<WatermarkListBoxItem>(
                WatermarkListBoxItemSource.Where((WatermarkListBoxItem wm) =>
                {
                    return wm.WatermarkName.Contains(NewNameValue);
                })
            );
            foreach (WatermarkListBoxItem WatermarkListBoxItemInList in WatermarkListBoxItemList)
            {
                if (WatermarkListBoxItemInList.WatermarkName == NewNameValue && WatermarkListBoxItemInList.Order != order)
                {
                    string watermarkNamesAlert = CurrNameValue + " => " + NewNameValue;
                    watermarkNamesAlert = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobWatermark"].DisplayName + " : " + NewNameValue;
                    ServiceLocator.Default.GetService<IMessageHandler>().ShowWarningMessage(
                        ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("DUPLICATE_ALERT") + "\n\n" + watermarkNamesAlert,
                        ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"),
                        (MessageDialogResult result) =>
                        {
                            FocusSelectedTextBox?.Invoke();
                        });
                    return false;
                }
            }
            #endregion
            return true;
        }

        /// <summary>
        /// Renames both the list-box item and the JSON watermark found by the old name, so the two
        /// stay linked by name for SaveOrder and GetSelectedJsonWatermark. It performs no
        /// validation itself; CanEditName is the check in this class.
        /// </summary>
        public void EditName(WatermarkListBoxItem settingToEdit, string newName)
        {
            string oldName = settingToEdit.WatermarkName;
            WatermarkListBoxItem watermarkSetting = WatermarkListBoxItemSource.Where(w => w.WatermarkName == oldName).First();
            if (watermarkSetting != null)
            {
                watermarkSetting.WatermarkName = newName;
            }
            JSONWatermark wm = WatermarkList.Where(w => w.name == oldName).First();
            if (wm != null)
            {
                wm.name = newName;
            }
            // Raised so that bindings on the whole collection refresh. The item's own setter has
            // already announced its WatermarkName change.
            OnPropertyChanged("WatermarkListBoxItemSource");
        }

        /// <summary>
        /// _WatermarkListBoxItemSource holds an ObservableCollection of WatermarkListBoxItems.
        /// Each property changed event updated the UI.
        /// Each of these items stores the name of the watermark. This may be changed by user later.
        /// NOTE: the name is NOT the actual WMID referenced later
        /// </summary>
        public ObservableCollection<WatermarkListBoxItem> WatermarkListBoxItemSource { get; set; }


        /// <summary>
        /// Rebuilds the collection from the given list sorted by order, and renumbers order to
        /// 0..n-1 on the JSON objects themselves. Example: orders 5, 2, 9 are visited as 2, 5, 9
        /// and become 0, 1, 2. The constructor passes the same objects WatermarkList holds, so
        /// afterwards list index, item Order and WatermarkList index all agree.
        /// </summary>
        public void InitializeWatermarkListBoxItemSource(List<JSONWatermark> watermarkjsonlist)
        {
            WatermarkListBoxItemSource = new ObservableCollection<WatermarkListBoxItem>();
            int i = 0;
            foreach (JSONWatermark WatermarkSetting in watermarkjsonlist.OrderBy(w => w.order))
            {
                // Sharing is true only for 'ns0000:On', ignoring case; any other value counts as
                // private.
                bool sharing = WatermarkSetting.sharing.ToString().Equals("ns0000:On", StringComparison.OrdinalIgnoreCase);
                WatermarkSetting.order = i;
                WatermarkListBoxItem wmSetting = new WatermarkListBoxItem(WatermarkSetting.name, sharing, WatermarkSetting.order, false);
                // Subscribed after the item is constructed, so the handler only sees later
                // DirtyFlag changes.
                wmSetting.PropertyChanged += WatermarkListBoxItem_PropertyChanged;
                WatermarkListBoxItemSource.Add(wmSetting);
                i++;
            }
            // In Watermark Settings UpdateUISettings()/VerifyCount() registers the current watermark limit.
            OnPropertyChanged("WatermarkListBoxItemSource");
        }

        private WatermarkListBoxItem _SelectedWatermarkListBoxItem;
        public WatermarkListBoxItem SelectedWatermarkListBoxItem
        {
            get { return _SelectedWatermarkListBoxItem; }
            set
            {
                // Widget has an issue with setting this to null on occasion.
                // Setting it to null can cause the selected index to go to -1, 
                // and if it does it will clear watermark settings with issues (Resetting the Position X/Y values)
                if (value == null) { return; }
                if (value.WatermarkName == null) { return; }
                // Reassigning the current item stops here, before any flag is checked. As a
                // result, the reselection done by the name and sharing handlers normally does
                // nothing.
                if (value == _SelectedWatermarkListBoxItem) { return; }

                // While a new watermark is still awaiting its name, a different selection is
                // refused. The field keeps the old item, and the notification makes the bound list
                // box show that item again.
                if (EditingWaterMark)
                {
                    OnPropertyChanged("SelectedWatermarkListBoxItem");
                    return;
                }
                // Kept so that a validation failure below can put it back.
                WatermarkListBoxItem oldWatermark = _SelectedWatermarkListBoxItem;
                _SelectedWatermarkListBoxItem = value;
                OnPropertyChanged("SelectedWatermarkListBoxItem");
                // During construction only the index and the form are loaded. Nothing is validated
                // or saved, because the form holds no user edits yet.
                if (isInitialization)
                {
                    SelectedWatermark = this.WatermarkListBoxItemSource.IndexOf(this.SelectedWatermarkListBoxItem);
                    UpdateUISettings();
                    return;
                }
                else
                {
                    // Set by the name and sharing handlers, which only need the new item stored
                    // and announced.
                    if (isEditing) { return; }
                    // After a delete, the form is reloaded from the newly selected watermark and
                    // then written back through SaveSettings. That call also refreshes the job
                    // settings and the JSON order values for the shortened list.
                    if (isDeleting) {
                        SelectedWatermark = this.WatermarkListBoxItemSource.IndexOf(this.SelectedWatermarkListBoxItem);
                        UpdateUISettings();
                        SaveSettings();
                        return;
                    }
                    else
                        if (!isChangePosition)
                    {
                        bool checkName = CheckWatermarkName;
                        if (EditingWaterMark && CheckWatermarkName)
                        {
                            checkName = IsWatermarkNameValid(oldWatermark.WatermarkName, oldWatermark.Order);
                        }
                        // Under C# precedence this reads (!EditingWaterMark | checkName) &&
                        // PerformErrorChecking(), and the non-short-circuit | evaluates both
                        // sides. When EditingWaterMark is false the left side is true, so the
                        // result rests on PerformErrorChecking.
                        if (!EditingWaterMark | checkName && PerformErrorChecking())
                        {
                            // SaveSettings runs while SelectedWatermark still points at the
                            // outgoing watermark, so the form's values land in that watermark's
                            // JSON. Only then does the index move and the form reload from the new
                            // one. Swapping these steps would copy the old form into the new
                            // watermark.
                            SaveSettings();
                            SelectedWatermark = this.WatermarkListBoxItemSource.IndexOf(this.SelectedWatermarkListBoxItem);
                            UpdateUISettings();
                            EditingWaterMark = false;
                        }
                        else
                        {
                            // On a validation error the previous item is restored straight into
                            // the field, bypassing this setter, and its index is restored too. The
                            // error dialog has already been shown by PerformErrorChecking. Setting
                            // OverrideCursor to null removes any override cursor.
                            _SelectedWatermarkListBoxItem = oldWatermark;
                            SelectedWatermark = this.WatermarkListBoxItemSource.IndexOf(oldWatermark);
                            Mouse.OverrideCursor = null;
                        }
                    }
                    CheckWatermarkName = true;
                }
                // A second notification makes the view reread the field. After a rollback, that
                // field holds the old item rather than the one the user clicked.
                OnPropertyChanged("SelectedWatermarkListBoxItem");
            }
        }


        /// <summary>
        /// Returns null only for an empty collection. When the combo ID is 'ns0000:Off', or when no
        /// item matches both the name and the sharing flag, the first item is returned.
        /// </summary>
        public WatermarkListBoxItem GetSelectedWatermarkListBoxItemByWatermarkString(string selectedwatermarkstring, WatermarkCombo selectedwatermarkcombo)
        {
            if (this.WatermarkListBoxItemSource.Count == 0) { return null; }
            if (selectedwatermarkcombo.WatermarkComboID.Equals("ns0000:Off", StringComparison.OrdinalIgnoreCase)) { return this.WatermarkListBoxItemSource[0]; }
            WatermarkListBoxItem wmlbi;
            foreach (WatermarkListBoxItem it in WatermarkListBoxItemSource)
            {
                wmlbi = it;
                if (wmlbi.WatermarkName.Equals(selectedwatermarkstring) && wmlbi.WatermarkSharing == selectedwatermarkcombo.WatermarkComboSharing)
                {
                    return wmlbi;
                }
            }
            return this.WatermarkListBoxItemSource[0];
        }

        /// <summary>
        /// Returns the names sorted by Order. saveLists(false) hands this list to
        /// WatermarkSettingViewModel as its string list.
        /// </summary>
        public ObservableCollection<string> ConvertWatermarkListBoxItemToStringList()
        {
            ObservableCollection<string> ret = new ObservableCollection<string>();
            foreach (WatermarkListBoxItem it in WatermarkListBoxItemSource.OrderBy(w => w.Order))
            {
                ret.Add(it.WatermarkName);
            }
            return ret;
        }

        /// <summary>
        /// Maps 'ns0000:On' in any case to true and every other string to false. The argument must
        /// not be null, because Equals is called on it.
        /// </summary>
        private bool GetWatermarkSharingByBool(string sharing)
        {
            bool ret = false;// Off
            if (sharing.Equals("ns0000:On", StringComparison.OrdinalIgnoreCase)) { ret = true; }
            return ret;
        }
        #endregion

        /// <summary>
        /// Names the print setting that indicates which group of watermark settings are in use.
        /// </summary>
        public PrinterSetting WatermarkSetting { get; set; }
        /// <summary>
        /// Names the print setting that indicates which group of watermark settings are in use.
        /// </summary>
        public PrinterSetting WatermarkIndex { get; set; }
        /// <summary>
        /// Names the print settings that indicate the x position of the application of the watermark in the document.
        /// </summary>
        public IntWrapperViewModel _WatermarkPositionX { get; set; }
        /// <summary>
        /// Wraps the custom-value setting so that the form edits a string Value;
        /// PerformErrorChecking and SaveSettings convert that string to an int. Assigning the
        /// public _WatermarkPositionX directly skips this setter and raises no notification.
        /// </summary>
        public IntWrapperViewModel WatermarkPositionX
        {
            get
            {
                return this._WatermarkPositionX;
            }
            set
            {
                this._WatermarkPositionX = value;
                OnPropertyChanged("WatermarkPositionX");
            }
        }



        /// <summary>
        /// Created only when the density setting is available, either in the constructor or lazily
        /// in UpdateUISettings and the enable/disable methods. While it is null, SaveSettings
        /// stores DEFAULT_DENSITY.
        /// </summary>
        public QualityAdjustmentPrinterSetting WatermarkDensitySliderSetting { get; set; }

        /// <summary>
        /// Set once in the constructor from whether the density setting is available.
        /// </summary>
        public bool _WatermarkDensityVisibility = false;

        public bool WatermarkDensityVisibility
        {
            get { return _WatermarkDensityVisibility; }
            set
            {
                _WatermarkDensityVisibility = value;
                OnPropertyChanged("WatermarkDensityVisibility");
            }
        }

        /// <summary>
        /// Localized end labels for the density slider, read once in the constructor.
        /// </summary>
        public string WatermarkDensityLight { get; set; }
        public string WatermarkDensityDark { get; set; }

        /// <summary>
        /// Names the print settings that indicate the y position of the application of the watermark in the document.
        /// </summary>
        public IntWrapperViewModel _WatermarkPositionY { get; set; }
        public IntWrapperViewModel WatermarkPositionY
        {
            get
            {
                return this._WatermarkPositionY;
            }
            set
            {
                this._WatermarkPositionY = value;
                OnPropertyChanged("WatermarkPositionY");
            }
        }


        /// <summary>
        /// Names the print settings that indicate the text being watermarked.
        /// </summary>
        private PrinterSetting _WatermarkName;
        /// <summary>
        /// Its PropertyChanged is wired to WatermarkNamePropertyChanged only after construction has
        /// finished loading.
        /// </summary>
        public PrinterSetting WatermarkName
        {
            get { return this._WatermarkName; }
            set
            {
                this._WatermarkName = value;
                OnPropertyChanged("WatermarkName");
            }
        }
        private PrinterSetting _WatermarkText;
        /// <summary>
        /// The text printed as the watermark. PerformErrorChecking rejects an empty value, and
        /// UpdateUISettings may fill it with a localized string for built-in names.
        /// </summary>
        public PrinterSetting WatermarkText
        {
            get { return this._WatermarkText; }
            set
            {
                this._WatermarkText = value;
                OnPropertyChanged("WatermarkText");
            }
        }
        /// <summary>
        /// Names the print settings that indicate the angle of rotation of the watermark text.
        /// </summary>
        public IntWrapperViewModel _WatermarkAngle { get; set; }
        public IntWrapperViewModel WatermarkAngle
        {
            get
            {
                return this._WatermarkAngle;
            }
            set
            {
                this._WatermarkAngle = value;
                OnPropertyChanged("WatermarkAngle");
            }
        }
        /// <summary>
        /// Names the print settings that indicate the font style of the watermark text.
        /// </summary>
        public PrinterSetting WatermarkFontName { get; set; }
        /// <summary>
        /// Source of the font stored in the JSON font field. SaveSettings copies that stored value
        /// into WatermarkFontName.
        /// </summary>
        public PrinterSetting WatermarkInstalledFontName { get; set; }
        public PrinterSetting WatermarkFontStyle { get; set; }
        /// <summary>
        /// Looked up in the constructor with the same key as WatermarkFontColorList.
        /// </summary>
        public PrinterSetting WatermarkFontColor { get; set; }
        public PrinterSetting WatermarkFontColorList { get; set; }
        private string _pickerSelectedList;

        /// <summary>
        /// A null assignment is ignored, so the last preset name is kept. UpdateUISettings and the
        /// color handler refresh it from the color list.
        /// </summary>
        public string PickerSelectedList
        {
            get {
                return _pickerSelectedList;
            }
            set {
                if (value == null) return;
                _pickerSelectedList = value; }
        }
        private int _customFontR;
        private int _customFontG;
        private int _customFontB;
        /// <summary>
        /// Each write goes straight into the selected JSON watermark and the matching RGB printer
        /// setting. SelectedWatermark must therefore index WatermarkList before the first
        /// assignment; the constructor sets it just before. The same rule applies to the G and B
        /// setters below.
        /// </summary>
        public int CustomFontR
        {
            get { return _customFontR; }
            set
            {
                _customFontR = value;
                WatermarkList[SelectedWatermark].colorR = value;
                WatermarkFontColorR.SetCurrentValue(value);
                OnPropertyChanged("CustomFontR");
            }
        }
        public int CustomFontG
        {
            get { return _customFontG; }
            set
            {
                _customFontG = value;
                WatermarkList[SelectedWatermark].colorG = value;
                WatermarkFontColorG.SetCurrentValue(value);
                OnPropertyChanged("CustomFontG");
            }
        }
        public int CustomFontB
        {
            get { return _customFontB; }
            set
            {
                _customFontB = value;
                WatermarkList[SelectedWatermark].colorB = value;
                WatermarkFontColorB.SetCurrentValue(value);
                OnPropertyChanged("CustomFontB");
            }
        }
        /// <summary>
        /// True only while the color list holds 'ns0000:Other'. It has no setter, so
        /// WatermarkFontColorPropertyChanged raises its notification by name.
        /// </summary>
        public bool ShowPicker
        {
            get
            {

                if (WatermarkFontColorList.GetCurrentValue().ToString().Equals("ns0000:Other"))
                {
                    return true;
                }
                return false;
            }
        }
        public PrinterSetting WatermarkFontColorR { get; set; }
        public PrinterSetting WatermarkFontColorG { get; set; }
        public PrinterSetting WatermarkFontColorB { get; set; }
        /// <summary>
        /// Names the print settings that indicate the point size of the watermark text.
        /// </summary>
        public IntWrapperViewModel _WatermarkFontSize { get; set; }
        public IntWrapperViewModel WatermarkFontSize
        {
            get
            {
                return this._WatermarkFontSize;
            }
            set
            {
                this._WatermarkFontSize = value;
                OnPropertyChanged("WatermarkFontSize");
            }
        }

        /// <summary>
        /// Kept as strings because the wrapped settings hold text, and parsed with Convert.ToInt32
        /// where an int is needed. Size 72, the zero position and angle, and density 128 match the
        /// values in NEW_WATERMARK_TEMPLATE.
        /// </summary>
        private const string DEFAULT_FONT_SIZE = "72";
        private const string DEFAULT_POS_X = "0";
        private const string DEFAULT_POS_Y = "0";
        private const string DEFAULT_ANGLE = "0";
        private const string DEFAULT_DENSITY = "128";

        /// <summary>
        /// Names the print settings that indicate whether the transparency effect has been applied to the watermark.
        /// </summary>
        public PrinterSetting WatermarkTransparent { get; set; }
        public PrinterSetting WatermarkTransparentPercent { get; set; }
        /// <summary>
        /// Names the print settings that indicate whether the watermark text should be repeated across each page.
        /// </summary>
        public PrinterSetting WatermarkRepeat { get; set; }
        /// <summary>
        /// Names the print settings that indicate whether the watermark text should be applied only to the first page.
        /// </summary>
        public PrinterSetting WatermarkFirstPageOnly { get; set; }
        /// <summary>
        /// Names the print settings that indicate whether the watermark text should be displayed within a box.
        /// </summary>
        public PrinterSetting WatermarkTextFontBox { get; set; }
        /// <summary>
        /// Names the print settings that indicate whether the watermark is shared.
        /// </summary>
        public PrinterSetting WatermarkSharing { get; set; }

        public PrinterSetting ColorTypeSetting { get; set; }

        public PrinterSetting TwoColorSetting { get; set; }
        public PrinterSetting TwoColorColorSetting { get; set; }

        #region Model data nonsense
        /// <summary>
        /// Collection built over the current print settings in the constructor. Every
        /// PrinterSetting property is looked up from it, and its OnConstraintsCompleted event
        /// drives setting_OnConstraintsCompleted.
        /// </summary>
        private PrintSettingsCollection setting;
        #endregion

        /// <summary>
        /// The edited list, kept in the same sequence as WatermarkListBoxItemSource so that
        /// SelectedWatermark indexes both. Its objects are the ones from the
        /// WatermarkSettingViewModel list passed to the constructor.
        /// </summary>
        public List<JSONWatermark> WatermarkList { get; set; }
        /// <summary>
        /// Field-by-field copies taken before any edit, which Cancel hands back. They keep the
        /// order values as read in, because they are taken before
        /// InitializeWatermarkListBoxItemSource renumbers.
        /// </summary>
        public List<JSONWatermark> OriginalWatermarkList { get; set; }

        /// <summary>
        /// The caller's view model. It receives the list, names and selection on Save, and the
        /// originals on Cancel.
        /// </summary>
        private WatermarkSettingViewModel WatermarkViewModel { get; set; }

        /// <summary>
        /// Defaults for a new watermark. AddWatermark takes every field from it except the ID (a
        /// fresh GUID), the font (the printer default) and order, and it only changes sharing on
        /// the template. ReduceWatermarkSize omits any field equal to these same literals, such as
        /// RGB 255, 0, 0, size 72, percent 50 and density 128.
        /// </summary>
        private JSONWatermark NEW_WATERMARK_TEMPLATE = new JSONWatermark("-1", "", "", "ns0000:Red", 255, 0, 0, 72, 0, "ns0000:Off", "ns0000:Off", "ns0000:None", "ns0000:On", 50, "ns0000:Regular", 0, 0, "Arial", "ns0000:On", "", 128, 0);

        public const string WINDOW_ID = "WATERMARK_SETTINGS_WINDOW";

        /// <summary>
        /// Index of the selected watermark in both WatermarkList and WatermarkListBoxItemSource.
        /// The selection setter changes it, and nearly every operation reads it.
        /// </summary>
        public int SelectedWatermark { get; set; }

        /// <summary>
        /// Guards for the selection setter and the property handlers. isInitialization is true only
        /// during the constructor, isEditing only around reselection by the name and sharing
        /// handlers, and isDeleting only during DeleteWatermark.
        /// </summary>
        private bool isInitialization { get; set; }
        private bool isEditing { get; set; }
        private bool isDeleting { get; set; }
        private bool isChangePosition { get; set; }

        #region Global Strings
        public string WatermarkWindowTitle { get; set; }
        public string WatermarkPositionTitle { get; set; }
        public string WatermarkPositionXTitle { get; set; }
        public string WatermarkPositionYTitle { get; set; }
        public string WatermarkAngleTitle { get; set; }
        public string WatermarkDegreesTitle { get; set; }
        /// <summary>
        /// Localized degree unit, appended to angle error titles. WatermarkPoint plays the same
        /// role for font size errors.
        /// </summary>
        private string WatermarkDegrees { get; set; }
        public string WatermarkNameTitle { get; set; }
        public string WatermarkTextTitle { get; set; }
        public string CurrentWatermarkTitle { get; set; }
        public string WatermarkFontSizeTitle { get; set; }
        public string WatermarkPointTitle { get; set; }
        private string WatermarkPoint { get; set; }
        #endregion

        #region Constructor
        public WatermarkWindowViewModel(WatermarkSettingViewModel watermarkSettingsVM) : base(WINDOW_ID)
        {
            // Kept true until near the end of construction. The initial selection therefore only
            // loads the form, and the name and sharing handlers ignore changes.
            isInitialization = true;
            isChangePosition = false;
            // Every setting below is read from a PrintSettingsCollection built over the manager's
            // current print settings.
            setting = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);
            // Any earlier instance returned by GetInstance is replaced here.
            _instance = this;
            WatermarkSetting = setting.SettingsList["ns0000:JobWatermark"];
            WatermarkIndex = setting.SettingsList["ns0000:JobWmIndex"];
            WatermarkText = setting.SettingsList["ns0000:JobWmText"];
            WatermarkName = setting.SettingsList["ns0000:JobWmName"];
            // Numeric fields are wrapped over their custom-value settings, so the form edits text
            // while the min, max and unit labels come from each setting.
            WatermarkPositionX = new IntWrapperViewModel(setting.SettingsList["ns0000:JobWmPosX"] as CustomValueSetting);
            WatermarkPositionY = new IntWrapperViewModel(setting.SettingsList["ns0000:JobWmPosY"] as CustomValueSetting);
            WatermarkAngle = new IntWrapperViewModel(setting.SettingsList["ns0000:JobWmAngle"] as CustomValueSetting);
            WatermarkFontName = setting.SettingsList["ns0000:JobWmFont"];
            WatermarkInstalledFontName = setting.SettingsList["ns0000:JobWatermarkTextInstalledFontName"];
            WatermarkFontStyle = setting.SettingsList["ns0000:JobWmStyle"];
            WatermarkFontSize = new IntWrapperViewModel(setting.SettingsList["ns0000:JobWmSize"] as CustomValueSetting);
            WatermarkFontColorList = setting.SettingsList["ns0000:JobWmColor"];
            WatermarkFontColor = setting.SettingsList["ns0000:JobWmColor"];
            WatermarkFontColorR = setting.SettingsList["ns0000:JobWmColorR"];
            WatermarkFontColorG = setting.SettingsList["ns0000:JobWmColorG"];
            WatermarkFontColorB = setting.SettingsList["ns0000:JobWmColorB"];
            WatermarkTransparent = setting.SettingsList["ns0000:JobWmTrans"];
            WatermarkTransparentPercent = setting.SettingsList["ns0000:JobWmTransP"];
            WatermarkRepeat = setting.SettingsList["ns0000:JobWmRepeat"];
            WatermarkFirstPageOnly = setting.SettingsList["ns0000:JobWm1stPOnly"];
            WatermarkTextFontBox = setting.SettingsList["ns0000:JobWmTextBox"];
            WatermarkSharing = setting.SettingsList["ns0000:JobWmSharing"];
            ColorTypeSetting = setting.SettingsList["psk:PageOutputColor"];
            TwoColorSetting = setting.SettingsList["ns0000:JobTColor"];
            TwoColorColorSetting = setting.SettingsList["ns0000:JobTColorType"];

            // Sorted by order before InitializeWatermarkListBoxItemSource renumbers. Because
            // OrderBy is stable, both lists come out in the same sequence even for equal orders.
            WatermarkList = new List<JSONWatermark>(watermarkSettingsVM.watermarkList.OrderBy(w => w.order));
            OriginalWatermarkList = new List<JSONWatermark>();
            // Copies are made through the constructor so that later edits to WatermarkList objects
            // leave them unchanged.
            foreach (JSONWatermark w in WatermarkList)
            {
                OriginalWatermarkList.Add(new JSONWatermark
                    (w.defaultWMID, w.name, w.text, w.color,
                    w.colorR, w.colorG, w.colorB, w.size,
                    w.angle, w.repeat, w.firstPageOnly, w.textFontBox,
                    w.transparent, w.transparentPercent, w.fontStyle, w.posX, w.posY,
                    w.font, w.sharing, w.defaultWatermarkName, w.density, w.order));
            }

            InitializeWatermarkListBoxItemSource(watermarkSettingsVM.watermarkList);
            // For an empty list the argument is null, so the setter returns early and the field
            // stays null; the check below detects that.
            this.SelectedWatermarkListBoxItem = GetSelectedWatermarkListBoxItemByWatermarkString(watermarkSettingsVM.selectedWatermarkString, watermarkSettingsVM.selectedWatermarkCombo);
            if (this.SelectedWatermarkListBoxItem == null)
            {
                // Falls back to the first name in the caller's string list and looks the item up
                // again.
                watermarkSettingsVM.selectedWatermarkString = watermarkSettingsVM.watermarkStringList[0];
                this.SelectedWatermarkListBoxItem = GetSelectedWatermarkListBoxItemByWatermarkString(watermarkSettingsVM.selectedWatermarkString, watermarkSettingsVM.selectedWatermarkCombo);
            }

            // Runs before WatermarkNamePropertyChanged is subscribed, so it does not feed back
            // into the lists.
            this.WatermarkName.SetCurrentValue(this.SelectedWatermarkListBoxItem.WatermarkName);
            WatermarkViewModel = watermarkSettingsVM;

            // Must precede the CustomFont assignments below, whose setters index WatermarkList
            // with it.
            SelectedWatermark = SelectedWatermarkListBoxItem.Order;
            CustomFontR = WatermarkList[SelectedWatermark].colorR;
            CustomFontG = WatermarkList[SelectedWatermark].colorG;
            CustomFontB = WatermarkList[SelectedWatermark].colorB;
            // The transparency percent is loaded here because UpdateUISettings does not set it.
            WatermarkTransparentPercent.SetCurrentValue(WatermarkList[SelectedWatermark].transparentPercent);

            #region Strings
            WatermarkWindowTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobWatermarkSettingsDisplayName_Title1");
            WatermarkPositionTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobWatermarkSettingsDisplayName_PositionTitle");
            WatermarkAngleTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobWmAngle");
            WatermarkDegrees = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobWatermarkSettingsDisplayName_JobWatermarkDegreesTitle");
            CurrentWatermarkTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobWatermarkSettingsDisplayName_JobWatermarkCurrentWatermarkTitle");
            WatermarkFontSizeTitle = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobWmSize"].DisplayName;
            WatermarkPointTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobWatermarkSettingsDisplayName_JobWatermarkPointTitle");
            // Titles get the wrapped setting's range label appended, and the unit strings are
            // applied to the wrappers.
            WatermarkAngleTitle = WatermarkAngleTitle + " " + WatermarkAngle.MinMaxLabel;
            WatermarkAngle.UnitString = WatermarkDegrees;
            WatermarkFontSizeTitle = WatermarkFontSizeTitle + " " + WatermarkFontSize.MinMaxLabel;
            WatermarkFontSize.UnitString = WatermarkPointTitle;
            WatermarkPoint = WatermarkPointTitle;
            WatermarkPositionX.UnitString = "%";
            WatermarkPositionY.UnitString = "%";
            WatermarkNameTitle = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobWmName"].DisplayName;
            WatermarkTextTitle = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobWmText"].DisplayName;


            #region Density
            // The density slider exists only when the printer offers the density setting; its
            // visibility follows the same test.
            PrinterSetting wmdPSK = setting.SettingsList["ns0000:JobWmDensity"];
            if (wmdPSK.IsAvailable)
            {
                if (WatermarkDensitySliderSetting == null)
                    WatermarkDensitySliderSetting = new QualityAdjustmentPrinterSetting(wmdPSK as CustomValueSetting);
                WatermarkDensityVisibility = true;
            }
            else
                WatermarkDensityVisibility = false;
            WatermarkDensityLight = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobWmDensity_Light");
            WatermarkDensityDark = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobWmDensity_Dark");
            #endregion Density
            #endregion Strings


            // Subscribed only after the initial load, so setting current values during
            // construction does not trigger these handlers.
            this.WatermarkName.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(WatermarkNamePropertyChanged);
            this.WatermarkFontColorList.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(WatermarkFontColorPropertyChanged);
            this.WatermarkSharing.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(WatermarkSharingPropertyChanged);

            isInitialization = false;
            // Read once here; Default uses it to decide whether to reset the color or the density.
            IsColor = PrintHelper.GetInstance().CurrentPrinterType == PrinterType.Color;

            // Each later completion of constraints reapplies the built-in and administrator locks.
            // Cleanup removes this subscription.
            setting.OnConstraintsCompleted += setting_OnConstraintsCompleted;
            // Sets the add button and the sharing lock for the initial counts.
            VerifyCount();
            IsTouchPanel = HasTouchInput();
            LoadToolTipMessages();
        }
        private void LoadToolTipMessages()
        {
            AddTooltipMessage = new ToolTipMessageHelper("WATERMARK_ADD_TOOLTIP12");
            DeleteTooltipMessage = new ToolTipMessageHelper("WATERMARK_DELETE_TOOLTIP11");
        }

        /// <summary>
        /// Returns true as soon as any tablet device reports touch input, and false when there is
        /// none.
        /// </summary>
        private bool HasTouchInput()
        {

            foreach (var item in System.Windows.Input.Tablet.TabletDevices)
            {
                var device = item as System.Windows.Input.TabletDevice;
                if (device.Type == System.Windows.Input.TabletDeviceType.Touch)
                {
                    return true;
                }
            }
            return false;

        }
        #endregion

        public bool IsColor { get; set; }

        // For Navigating to Color Picker Page
        public DelegateCommand OpenColorPickerCommand
        {
            get
            {
                // A new command is built on every read. With 'ns0000:Other' selected it pushes the
                // color picker with this view model, then writes the current CustomFont values
                // into the RGB settings. With a preset selected it reloads the custom values from
                // the selected JSON watermark, which holds the preset's RGB once
                // WatermarkFontColorPropertyChanged has run.
                return new DelegateCommand((object p) =>
                {
                    if (WatermarkFontColorList.GetCurrentValue().Equals("ns0000:Other"))
                    {
                        WindowViewModelStackController.Current.Push(new ColorPickerWindowViewModel(this), true);

                        WatermarkFontColorR.SetCurrentValue(CustomFontR);
                        WatermarkFontColorG.SetCurrentValue(CustomFontG);
                        WatermarkFontColorB.SetCurrentValue(CustomFontB);
                    }
                    else
                    {
                        CustomFontR = WatermarkList[SelectedWatermark].colorR;
                        CustomFontG = WatermarkList[SelectedWatermark].colorG;
                        CustomFontB = WatermarkList[SelectedWatermark].colorB;
                    }
                }
                );
            }
        }



        /// <summary>
        /// Responds to the OnConstraintsCompleted event.
        /// </summary>
        void setting_OnConstraintsCompleted(object sender, EventArgs e)
        {
            // Built-in watermarks, recognized by 'DefaultWatermark' in their ID, cannot be deleted
            // and have their sharing control disabled. Delete is re-enabled for any other
            // watermark.
            if (WatermarkList[SelectedWatermark].defaultWMID.Contains("DefaultWatermark"))
            {
                WatermarkSharing.IsEnabled = false;
                this.isDeleteEnabled = false;
            }
            else
            {
                this.isDeleteEnabled = true;
            }
            VerifyCount();

            // Non-administrators always end up with the sharing control disabled here.
            if (ViewModelBase.IsAdministrator(false) == false)
            {
                WatermarkSharing.IsEnabled = false;
            }
        }
        /// <summary>
        /// If at limit 50 complete, or if at limit 30 private complete by program failure, disable options.
        /// NOTE: Program failure should never occur with normal user response, but if program crashes without full save, 
        /// private settings might save over limit
        /// </summary>
        public void VerifyCount()
        {
            // Enforces limits of 50 watermarks in total, 30 shared and 20 private. For an
            // administrator, the sharing control is disabled when switching the current watermark
            // would pass 30 shared or 20 private. Example: 49 watermarks with 30 shared and the
            // current one private locks sharing while add stays enabled. A non-administrator may
            // add only while fewer than 20 are private. This method only disables sharing;
            // EnableEditWatermark turns it back on.
            int allWMCount = WatermarkList.Count;
            // Reset to true on each call, so a deletion below the limits enables adding again.
            isAddEnabled = true;
            int publicWMCount = WatermarkList.Where(p => string.Equals(p.sharing, "ns0000:On", StringComparison.OrdinalIgnoreCase)).Count();
            int privateWMCount = allWMCount - publicWMCount;
            if (ViewModelBase.IsAdministrator(false) == true)
            {
                if (publicWMCount >= 30 && WatermarkSharing.GetCurrentValue().ToString() == "ns0000:Off")
                {
                    WatermarkSharing.IsEnabled = false;
                }

                if (privateWMCount >= 20 && WatermarkSharing.GetCurrentValue().ToString() == "ns0000:On")
                {
                    WatermarkSharing.IsEnabled = false;
                }
                if (allWMCount >= 50)
                {
                    this.isAddEnabled = false;
                }
            }
            else
            {
                // If limit reached, prohibit add watermark.
                if (privateWMCount >= 20)
                {
                    this.isAddEnabled = false;
                }
            }
        }

        /// <summary>
        /// Cleans up the watermark window view model
        /// </summary>
        public override void Cleanup()
        {
            // Detaches the constraint handler so this view model stops reacting after its window
            // is done.
            setting.OnConstraintsCompleted -= setting_OnConstraintsCompleted;
        }

        /// <summary>
        /// Writes the form into the JSON watermark at the current SelectedWatermark and switches
        /// the job watermark feature on. It then mirrors color, RGB, font and index into the job
        /// settings, and finally syncs all orders from the list box. It must run before
        /// SelectedWatermark moves, as the selection setter ensures.
        /// </summary>
        public void SaveSettings()
        {
            WatermarkSetting.SetCurrentValue("ns0000:On");
            JSONWatermark selectedWatermark = GetSelectedJsonWatermark();

            selectedWatermark.text = this.WatermarkText.GetCurrentValue().ToString();
            // Each numeric field falls back to its default when the text does not parse. Example:
            // 'abc' or a number beyond int range in the X box stores posX 0.
            try {
                selectedWatermark.posX = Convert.ToInt32(this.WatermarkPositionX.Value);
            }
            catch {
                selectedWatermark.posX = Convert.ToInt32(DEFAULT_POS_X);
            }
            try {
                selectedWatermark.posY = Convert.ToInt32(this.WatermarkPositionY.Value);
            }
            catch {
                selectedWatermark.posY = Convert.ToInt32(DEFAULT_POS_Y);
            }
            try {
                selectedWatermark.angle = Convert.ToInt32(this.WatermarkAngle.Value);
            }
            catch {
                selectedWatermark.angle = Convert.ToInt32(DEFAULT_ANGLE);
            }
            try {
                selectedWatermark.size = Convert.ToInt32(this.WatermarkFontSize.Value);
            }
            catch {
                selectedWatermark.size = Convert.ToInt32(DEFAULT_FONT_SIZE);
            }

            // Stores the installed-font value. WatermarkFontName is then set from that stored
            // value further down.
            selectedWatermark.font = this.WatermarkInstalledFontName.GetCurrentValue().ToString();
            selectedWatermark.fontStyle = this.WatermarkFontStyle.GetCurrentValue().ToString();
            selectedWatermark.color = this.WatermarkFontColorList.GetCurrentValue().ToString();
            selectedWatermark.textFontBox = this.WatermarkTextFontBox.GetCurrentValue().ToString();
            selectedWatermark.transparent = this.WatermarkTransparent.GetCurrentValue().ToString();
            selectedWatermark.firstPageOnly = this.WatermarkFirstPageOnly.GetCurrentValue().ToString();
            selectedWatermark.repeat = this.WatermarkRepeat.GetCurrentValue().ToString();
            selectedWatermark.sharing = this.WatermarkSharing.GetCurrentValue().ToString();

            // Without a slider, which means the density setting is unavailable, the default of 128
            // is stored.
            if (WatermarkDensitySliderSetting != null)
            {
                selectedWatermark.density = Convert.ToInt32(WatermarkDensitySliderSetting.Setting.Value);
            }
            else
            {
                selectedWatermark.density = Convert.ToInt32(DEFAULT_DENSITY);
            }

            // The RGB values come from the JSON watermark, which the CustomFont setters and the
            // color handler keep current, not from the form.
            WatermarkFontColor.SetCurrentValue(WatermarkFontColorList.GetCurrentValue().ToString());
            WatermarkFontColorR.SetCurrentValue(selectedWatermark.colorR);
            WatermarkFontColorG.SetCurrentValue(selectedWatermark.colorG);
            WatermarkFontColorB.SetCurrentValue(selectedWatermark.colorB);
            WatermarkFontName.SetCurrentValue(selectedWatermark.font);
            // Writes the JSON order as it stands before SaveOrder copies the list-box orders in.
            WatermarkIndex.SetCurrentValue(selectedWatermark.order);

            SaveOrder();
        }

        /// <summary>
        /// Renumbers the items 0..n-1 in collection order and assigns a new collection holding the
        /// same item objects, so their PropertyChanged subscriptions remain. No notification is
        /// raised for the property.
        /// </summary>
        private void UpdateOrder()
        {
            ObservableCollection<WatermarkListBoxItem> newWatermarkListBoxItemSource = new ObservableCollection<WatermarkListBoxItem>(WatermarkListBoxItemSource);
            for (int i = 0; i < newWatermarkListBoxItemSource.Count; ++i)
            {
                newWatermarkListBoxItemSource[i].Order = i;
            }
            WatermarkListBoxItemSource = newWatermarkListBoxItemSource;
        }

        /// <summary>
        /// Copies each list-box item's Order into the JSON watermark with the same name. The name
        /// is the only link, so names must be unique, which IsWatermarkNameValid enforces. A JSON
        /// watermark without a matching name keeps its order. Example: after index 1 of 0, 1, 2 is
        /// deleted and the list box is renumbered, this moves the former order 2 to 1.
        /// </summary>
        private void SaveOrder()
        {
            foreach (JSONWatermark wm in WatermarkList)
            {
                IEnumerable<WatermarkListBoxItem> watermarkSettingList = WatermarkListBoxItemSource.Where(w => w.WatermarkName == wm.name);
                if (watermarkSettingList != null && watermarkSettingList.Count() > 0)
                {
                    WatermarkListBoxItem watermark = watermarkSettingList.First();
                    if (watermark != null)
                    {
                        wm.order = watermark.Order;
                    }
                }
            }
        }

        /// <summary>
        /// Asks PrinterConfigurationUtils whether the current user is an administrator for the
        /// printer named by BidiUtil.
        /// </summary>
        private bool isAdmin()
        {
            return PrinterConfigurationUtils.IsUserAdmin(BidiUtil.PrinterName);
        }

        /// <summary>
        /// Finds the JSON watermark by the selected list item's name; with duplicate names the
        /// first one wins. If no name matches, it falls back to the same index in WatermarkList.
        /// </summary>
        private JSONWatermark GetSelectedJsonWatermark()
        {

            string SelectedWatermarkName = WatermarkListBoxItemSource[SelectedWatermark].WatermarkName;
            IEnumerable<JSONWatermark> wm = WatermarkList.Where(w => w.name == SelectedWatermarkName);

            JSONWatermark selectedWatermark = null;
            if (wm != null && wm.Count() > 0)
            {
                selectedWatermark = wm.FirstOrDefault();
            }
            else
            {
                selectedWatermark = WatermarkList[SelectedWatermark];
            }

            return selectedWatermark;
        }

        #region update ui settings  
        /// <summary>
        /// Loads the form from the selected JSON watermark, then applies permissions. A
        /// non-administrator may edit and delete only private watermarks and never changes sharing.
        /// An administrator may edit all of them but cannot delete built-in ones or change their
        /// sharing. Both branches end with VerifyCount.
        /// </summary>
        public void UpdateUISettings()
        {
            // Only index 0 changes the up and down flags here; any other index leaves their
            // previous state.
            if (SelectedWatermark == 0)
            {
                isUpEnabled = false;
                isDownEnabled = true;
            }
            JSONWatermark currWatermark = GetSelectedJsonWatermark();

            this.WatermarkName.SetCurrentValue(SelectedWatermarkListBoxItem.WatermarkName);
            // A name of exactly two '_' parts whose first part contains
            // 'JobWatermarkSettingsDisplayName' is treated as a localization key. The text becomes
            // the localized string for both parts with their prefixes removed; any other name
            // shows the stored text.
            string[] strs = currWatermark.name.Split('_');
            if (strs.Length == 2 && strs[0].Contains("JobWatermarkSettingsDisplayName"))
            {
                string currWMNameTranslate = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix(strs[0]) + "_" + PrintHelper.RemovePrefix(strs[1]));
                this.WatermarkText.SetCurrentValue(currWMNameTranslate);
            }
            else
            {
                this.WatermarkText.SetCurrentValue(currWatermark.text);
            }
            this.WatermarkPositionX.Value = currWatermark.posX.ToString();
            this.WatermarkPositionY.Value = currWatermark.posY.ToString();
            this.WatermarkAngle.Value = currWatermark.angle.ToString();

            this.WatermarkInstalledFontName.SetCurrentValue(currWatermark.font);
            this.WatermarkFontStyle.SetCurrentValue(currWatermark.fontStyle);
            // Color and custom RGB are pushed only when the color list is available; otherwise the
            // custom values keep their previous values.
            if (this.WatermarkFontColorList.IsAvailable)
            {
                this.WatermarkFontColorList.SetCurrentValue(currWatermark.color);
                CustomFontR = currWatermark.colorR;
                CustomFontG = currWatermark.colorG;
                CustomFontB = currWatermark.colorB;
                PickerSelectedList = this.WatermarkFontColorList.GetCurrentValue().ToString();
            }
            this.WatermarkFontSize.Value = currWatermark.size.ToString();

            // A missing frame value is shown as 'ns0000:None', the same default
            // ReduceWatermarkSize assumes.
            this.WatermarkTextFontBox.SetCurrentValue(currWatermark.textFontBox == null ? "ns0000:None" : currWatermark.textFontBox);
            this.WatermarkTransparent.SetCurrentValue(currWatermark.transparent);
            this.WatermarkFirstPageOnly.SetCurrentValue(currWatermark.firstPageOnly);
            this.WatermarkRepeat.SetCurrentValue(currWatermark.repeat);
            this.WatermarkSharing.SetCurrentValue(currWatermark.sharing);

            // Creates the slider lazily if density became available after construction, then loads
            // the stored density into it.
            PrinterSetting wmdPSK = setting.SettingsList["ns0000:JobWmDensity"];
            if (wmdPSK.IsAvailable)
            {
                if (WatermarkDensitySliderSetting == null)
                    WatermarkDensitySliderSetting = new QualityAdjustmentPrinterSetting(wmdPSK as CustomValueSetting);
                WatermarkDensitySliderSetting.Setting.Value = currWatermark.density.ToString();
            }

            if (ViewModelBase.IsAdministrator(false) == false)
            {
                if (this.WatermarkSharing.GetCurrentValue().ToString() == "ns0000:On")
                {
                    DisableEditWatermark();
                    this.isDeleteEnabled = false;
                }
                else
                {
                    EnableEditWatermark();
                    this.isDeleteEnabled = true;
                }
                // Non-administrators see sharing, but the control stays disabled in every case.
                this.WatermarkSharing.IsEnabled = false;
                VerifyCount();
            }
            else
            {
                EnableEditWatermark();
                if (currWatermark.defaultWMID.Contains("DefaultWatermark"))
                {
                    WatermarkSharing.IsEnabled = false;
                    this.isDeleteEnabled = false;
                }
                else
                {
                    this.isDeleteEnabled = true;
                }
                VerifyCount();
            }
        }
        #endregion update ui settings

        #region perform error checking
        /// <summary>
        /// Checks, in order, that the text is not empty and that font size, angle, X and Y are
        /// integers within each wrapped setting's MinValue..MaxValue. The first failure shows a
        /// single dialog and returns false, so only one error is reported at a time.
        /// </summary>
        private bool PerformErrorChecking()
        {

            string ErrorTitle = "";

            if (ErrorTitle == "")
            {
                // The current value is cast to string, so it must hold text. For empty text, the
                // dialog's callback moves focus to the text box.
                if (((string)(this.WatermarkText.GetCurrentValue())) == string.Empty)
                {
                    ErrorTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("WATERMARKTEXT_INPUTERROR");
                    ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorNoInputMessage(ErrorTitle,
                        (MessageDialogResult result) =>
                        {
                            FocusWmTextTextBox?.Invoke();
                        });
                    return false;
                }
            }
            if (ErrorTitle == "")
            {
                int wmFontSize = 0;
                // Convert.ToInt32 throws for non-numeric text and for numbers outside int range,
                // and both cases get the same range message as an out-of-range value. Example:
                // '1e3' fails to parse and '9999999999' overflows.
                try
                {
                    wmFontSize = Convert.ToInt32(this.WatermarkFontSize.Value);
                }
                catch
                {
                    // The {0} and {1} placeholders stay in the title, and
                    // ShowInputErrorOutOfRangeMessage also receives the min and max as decimals.
                    ErrorTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("WATERMARKFONTSIZE_INPUTERROR") + " {0} - {1} " + WatermarkPoint;
                    ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorOutOfRangeMessage(ErrorTitle,
                        Convert.ToDecimal(this.WatermarkFontSize.Property.MinValue),
                        Convert.ToDecimal(this.WatermarkFontSize.Property.MaxValue));
                    return false;
                }
                // Example: with bounds 10 and 100, '5' and '200' fail while '72' passes.
                if (this.WatermarkFontSize.Value == "" ||
                    wmFontSize < this.WatermarkFontSize.Property.MinValue || wmFontSize > this.WatermarkFontSize.Property.MaxValue)
                {
                    ErrorTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("WATERMARKFONTSIZE_INPUTERROR") + " {0} - {1} " + WatermarkPoint;
                    ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorOutOfRangeMessage(ErrorTitle,
                        Convert.ToDecimal(this.WatermarkFontSize.Property.MinValue),
                        Convert.ToDecimal(this.WatermarkFontSize.Property.MaxValue));
                    return false;
                }
            }

            if (ErrorTitle == "")
            {
                int wmAngle = 0;
                try
                {
                    wmAngle = Convert.ToInt32(this.WatermarkAngle.Value);
                }
                catch
                {
                    // The angle message puts '+' before the maximum and appends the localized
                    // degree unit.
                    ErrorTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("WATERMARKANGLE_INPUTERROR") + " {0} - +{1} " + WatermarkDegrees;
                    ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorOutOfRangeMessage(ErrorTitle,
                        Convert.ToDecimal(this.WatermarkAngle.Property.MinValue),
                        Convert.ToDecimal(this.WatermarkAngle.Property.MaxValue));
                    return false;
                }
                if (this.WatermarkAngle.Value == "" ||
                    wmAngle < this.WatermarkAngle.Property.MinValue || wmAngle > this.WatermarkAngle.Property.MaxValue)
                {
                    ErrorTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("WATERMARKANGLE_INPUTERROR") + " {0} - +{1} " + WatermarkDegrees;
                    ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorOutOfRangeMessage(ErrorTitle,
                        Convert.ToDecimal(this.WatermarkAngle.Property.MinValue),
                        Convert.ToDecimal(this.WatermarkAngle.Property.MaxValue));
                    return false;
                }
            }
            if (ErrorTitle == "")
            {
                int wmPosition = 0;
                try
                {
                    wmPosition = Convert.ToInt32(this.WatermarkPositionX.Value);
                }
                catch
                {
                    // Position messages use a fixed percent sign. X and Y share the same message
                    // key and differ only in the bounds passed.
                    ErrorTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("WATERMARKPOSITION_INPUTERROR") + " {0} - +{1} %";
                    ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorOutOfRangeMessage(ErrorTitle,
                        Convert.ToDecimal(this.WatermarkPositionX.Property.MinValue),
                        Convert.ToDecimal(this.WatermarkPositionX.Property.MaxValue));
                    return false;
                }
                if (this.WatermarkPositionX.Value == "" ||
                    wmPosition < this.WatermarkPositionX.Property.MinValue || wmPosition > this.WatermarkPositionX.Property.MaxValue)
                {
                    ErrorTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("WATERMARKPOSITION_INPUTERROR") + " {0} - +{1} %";
                    ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorOutOfRangeMessage(ErrorTitle,
                        Convert.ToDecimal(this.WatermarkPositionX.Property.MinValue),
                        Convert.ToDecimal(this.WatermarkPositionX.Property.MaxValue));
                    return false;
                }
            }
            if (ErrorTitle == "")
            {
                int wmPosition = 0;
                try
                {
                    wmPosition = Convert.ToInt32(this.WatermarkPositionY.Value);
                }
                catch
                {
                    ErrorTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("WATERMARKPOSITION_INPUTERROR") + " {0} - +{1} %";
                    ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorOutOfRangeMessage(ErrorTitle,
                        Convert.ToDecimal(this.WatermarkPositionY.Property.MinValue),
                        Convert.ToDecimal(this.WatermarkPositionY.Property.MaxValue));
                    return false;
                }
                if (this.WatermarkPositionY.Value == "" ||
                    wmPosition < this.WatermarkPositionY.Property.MinValue || wmPosition > this.WatermarkPositionY.Property.MaxValue)
                {
                    ErrorTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("WATERMARKPOSITION_INPUTERROR") + " {0} - +{1} %";
                    ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorOutOfRangeMessage(ErrorTitle,
                        Convert.ToDecimal(this.WatermarkPositionY.Property.MinValue),
                        Convert.ToDecimal(this.WatermarkPositionY.Property.MaxValue));
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region save lists
        /// <summary>
        /// Walks WatermarkList in order and builds the full list, the shared ('ns0000:On') and
        /// private lists, and an ID list pairing each ID with its name and text. When
        /// isForFinalSaving is false nothing is stored; instead the list, names and selection go to
        /// WatermarkSettingViewModel.
        /// </summary>
        public void saveLists(bool isForFinalSaving)
        {
            #region variables
            List<JSONWatermark> mWMJSONListAdmin = new List<JSONWatermark>();
            List<JSONWatermark> mWMJSONListUser = new List<JSONWatermark>();
            List<JSONWatermarkID> mWMIDList = new List<JSONWatermarkID>();
            List<JSONWatermark> mWMJSONList = new List<JSONWatermark>();
            #endregion
            foreach (JSONWatermark wm in WatermarkList.OrderBy(w => w.order))
            {
                mWMJSONList.Add(wm);
                if (wm.sharing == "ns0000:On")
                {
                    mWMJSONListAdmin.Add(wm);
                }
                else
                {
                    mWMJSONListUser.Add(wm);
                }
                // For built-in watermarks, the name and text are recorded only where they differ
                // from the localized default name, and are otherwise left out. User watermarks
                // always record both.
                if (wm.defaultWMID.Contains("DefaultWatermark"))
                {
                    string description = "";
                    string text = "";
                    string currWMName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(wm.defaultWatermarkName);
                    if (wm.name != currWMName)
                    {
                        description = wm.name;
                    }
                    if (wm.text != currWMName)
                    {
                        text = wm.text;
                    }
                    mWMIDList.Add(new JSONWatermarkID(wm.defaultWMID, description, text));
                }
                else
                {
                    mWMIDList.Add(new JSONWatermarkID(wm.defaultWMID, wm.name, wm.text));
                }
            }
            // Saving only during final saving. On every other operation, only the watermark list is updated.
            if (isForFinalSaving)
            {
                // The shared list is written when at least one shared watermark exists. With none,
                // an administrator clears the stored value.
                if (mWMJSONListAdmin.Count > 0)
                {
                    // The shared list is reduced to its non-default fields, serialized to JSON,
                    // base64-encoded and stored in the queue property bag.
                    string reducedAdminWMList = StringEncodingUtils.ConvertStringToBase64String(Newtonsoft.Json.JsonConvert.SerializeObject(ReduceWatermarkSize(mWMJSONListAdmin)));
                    PrintHelper.GetInstance().SetQueuePropertyBagString("SharedWatermarks", reducedAdminWMList);
                }
                else if (ViewModelBase.IsAdministrator(false) == true)
                {
                    // A non-administrator with no shared watermarks leaves the stored shared list
                    // untouched.
                    PrintHelper.GetInstance().SetQueuePropertyBagString("SharedWatermarks", "");
                }

                if (mWMJSONListUser.Count > 0)
                {
                    string reducedUserWMList = StringEncodingUtils.ConvertStringToBase64String(Newtonsoft.Json.JsonConvert.SerializeObject(ReduceWatermarkSize(mWMJSONListUser)));
                    PrintHelper.GetInstance().SetUserPropertyBagString("PrivateWatermarks", reducedUserWMList, false, false);
                }
                else
                {
                    // The private list is always written, and cleared when there are no private
                    // watermarks.
                    PrintHelper.GetInstance().SetUserPropertyBagString("PrivateWatermarks", "", false, false);

                }
                // Every watermark adds one entry above, so this list is written whenever
                // WatermarkList is non-empty. It is plain JSON, not base64.
                if (mWMIDList.Count > 0)
                {
                    string WMIDList = JsonConvert.SerializeObject(mWMIDList);
                    PrintHelper.GetInstance().SetUserPropertyBagString("WatermarkList", WMIDList, false, false);
                }
            }
            else
            {
                // The rebuilt list holds the same objects in order sequence, so from here on the
                // settings view model and this one share them.
                WatermarkList = mWMJSONList;
                WatermarkViewModel.watermarkList = WatermarkList;
                ObservableCollection<string> wmStringList = new ObservableCollection<string>(ConvertWatermarkListBoxItemToStringList());
                WatermarkViewModel.watermarkStringList = wmStringList;
                WatermarkViewModel.selectedWatermarkString = SelectedWatermarkListBoxItem.WatermarkName;
                WatermarkViewModel.SetWatermarkCombo(SelectedWatermarkListBoxItem.WatermarkName, SelectedWatermarkListBoxItem.WatermarkSharing);
            }

        }

        // Reduces the JSON size by removing all unused keys
        private List<Dictionary<string, string>> ReduceWatermarkSize(List<JSONWatermark> input)
        {
            // Turns each watermark into a string dictionary that omits every field equal to its
            // default. Example: if only angle 45 and posX 10 differ, the dictionary gets Angle
            // '45' and PosX '10', besides any ID and name entries.
            List<Dictionary<string, string>> result = new List<Dictionary<string, string>>();

            foreach (JSONWatermark wm in input)
            {
                Dictionary<string, string> currentWM = new Dictionary<string, string>();

                if (wm.defaultWMID != "-1") { currentWM.Add("DefaultWMID", wm.defaultWMID); }
                // Name and Text are compared with the localized default name, so an unchanged
                // built-in watermark stores neither field.
                if (wm.name != ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(wm.defaultWatermarkName)) { currentWM.Add("Name", wm.name); }
                if (wm.text != ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(wm.defaultWatermarkName)) { currentWM.Add("Text", wm.text); }
                if (wm.color != "ns0000:Red") { currentWM.Add("Color", wm.color); }
                if (wm.colorR != 255) { currentWM.Add("ColorR", wm.colorR.ToString()); }
                if (wm.colorG != 0) { currentWM.Add("ColorG", wm.colorG.ToString()); }
                if (wm.colorB != 0) { currentWM.Add("ColorB", wm.colorB.ToString()); }
                if (wm.size != 72) { currentWM.Add("Size", wm.size.ToString()); }
                if (wm.angle != 0) { currentWM.Add("Angle", wm.angle.ToString()); }
                if (wm.repeat != "ns0000:Off") { currentWM.Add("Repeat", wm.repeat); }
                if (wm.firstPageOnly != "ns0000:Off") { currentWM.Add("FirstPageOnly", wm.firstPageOnly); }
                if (wm.textFontBox != "ns0000:None") { currentWM.Add("Frame", wm.textFontBox); }
                // Transparent and Sharing default to on, so only an off value is written.
                if (wm.transparent != "ns0000:On") { currentWM.Add("Transparent", wm.transparent); }
                if (wm.transparentPercent != 50) { currentWM.Add("TransparentPercent", wm.transparentPercent.ToString()); }
                if (wm.fontStyle != "ns0000:Regular") { currentWM.Add("FontStyle", wm.fontStyle); }
                if (wm.posX != 0) { currentWM.Add("PosX", wm.posX.ToString()); }
                if (wm.posY != 0) { currentWM.Add("PosY", wm.posY.ToString()); }
                // Font is compared with the printer default that AddWatermark gives new
                // watermarks.
                if (wm.font != PrintHelper.GetInstance().GetDefault("ns0000:JobWmFont")) { currentWM.Add("Font", wm.font); }
                if (wm.sharing != "ns0000:On") { currentWM.Add("Sharing", wm.sharing); }
                if (wm.defaultWatermarkName != "") { currentWM.Add("DefaultWatermarkName", wm.defaultWatermarkName); }
                if (wm.density != 128) { currentWM.Add("Density", wm.density.ToString()); }

                result.Add(currentWM);
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Enable flags for the window buttons, backed by fields in the Button events region that
        /// all start false. Each setter raises its own notification.
        /// </summary>
        public bool isCenterEnabled
        {
            get { return _isCenterEnabled; }
            set
            {
                _isCenterEnabled = value;
                OnPropertyChanged("isCenterEnabled");
            }
        }
        public bool isDefaultEnabled
        {
            get { return _isDefaultEnabled; }
            set
            {
                _isDefaultEnabled = value;
                OnPropertyChanged("isDefaultEnabled");
            }
        }
        public bool isUpEnabled
        {
            get { return _isUpEnabled; }
            set
            {
                _isUpEnabled = value;
                OnPropertyChanged("isUpEnabled");
            }
        }
        public bool isDownEnabled
        {
            get { return _isDownEnabled; }
            set
            {
                _isDownEnabled = value;
                OnPropertyChanged("isDownEnabled");
            }
        }
        public bool isDeleteEnabled
        {
            get { return _isDeleteEnabled; }
            set
            {
                _isDeleteEnabled = value;
                OnPropertyChanged("isDeleteEnabled");
            }
        }
        public bool isAddEnabled
        {
            get { return _isAddEnabled; }
            set
            {
                _isAddEnabled = value;
                OnPropertyChanged("isAddEnabled");
            }
        }

        public ICommand CenterCommand
        {
            get
            {
                // Commands are created on first read and cached, unlike OpenColorPickerCommand.
                if (_CenterCommand == null)
                {
                    _CenterCommand = new DelegateCommand((object o) =>
                    {
                        SetPositionToCenter();
                    });
                }
                return _CenterCommand;
            }
        }
        public ICommand AddCommand
        {
            get
            {
                if (_AddCommand == null)
                {
                    _AddCommand = new DelegateCommand((object o) =>
                    {
                        // Refused while a name is pending. Otherwise EditingWaterMark is false, so
                        // the condition reduces to PerformErrorChecking, and a watermark is added
                        // only when the current form is valid.
                        bool checkName = false;
                        if (EditingWaterMark)
                        {
                            return;
                        }
                        if (!EditingWaterMark | checkName && PerformErrorChecking())
                        {
                            AddWatermark();
                        }
                    });
                }
                return _AddCommand;
            }
        }
        public ICommand DeleteCommand
        {
            get
            {
                if (_DeleteCommand == null)
                {
                    _DeleteCommand = new DelegateCommand((object o) =>
                    {
                        DeleteWatermark();
                    });
                }
                return _DeleteCommand;
            }
        }

        //Delete selected watermark
        private void DeleteWatermark()
        {
            bool checkName = false;
            if (EditingWaterMark)
            {
                // With a name pending, the remembered rejected name, or else the current name,
                // must pass the duplicate check.
                if (WatermarkCurrentEditName == "")
                {
                    WatermarkCurrentEditName = SelectedWatermarkListBoxItem.WatermarkName;
                }
                checkName = IsWatermarkNameValid(WatermarkCurrentEditName, SelectedWatermarkListBoxItem.Order);
            }
            // Reads as (EditingWaterMark && !checkName) || !PerformErrorChecking(). A bad pending
            // name or any invalid field cancels the delete before the confirmation dialog appears.
            if (EditingWaterMark && !checkName || !PerformErrorChecking())
                return;

            if (MessageBoxEx.Show(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("CONFIRMDELETE_MSG") + "\n\n" + WatermarkNameTitle + ": "
            + WatermarkListBoxItemSource[SelectedWatermark].WatermarkName, ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("CONFIRMDELETE_TITLE"),
                    MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                EditingWaterMark = false;
                // Makes the selection setter reload the form and save it for the new selection.
                isDeleting = true;
                int currIndex = SelectedWatermarkListBoxItem.Order;

                // Both lists drop the same index, which keeps them aligned.
                WatermarkList.RemoveAt(SelectedWatermark);
                WatermarkListBoxItemSource.RemoveAt(SelectedWatermark);

                // Deleting the last item moves the selection to the new last one. Example: with 5
                // items, deleting index 4 makes currIndex 3, while deleting index 1 keeps 1, which
                // now holds the former item 2.
                if (currIndex > WatermarkList.Count - 1)
                {
                    currIndex = WatermarkList.Count - 1;
                }

                // Orders are renumbered before the lookup by order below.
                resetWatermarkItemOrder();
                // The removed item is still in the field, so the new item differs and the setter
                // takes its isDeleting path.
                SelectedWatermarkListBoxItem = WatermarkListBoxItemSource.Where(w => w.Order == currIndex).First();
                isDeleting = false;
            }

        }

        /// <summary>
        /// Renumbers the items 0..n-1 in Order sequence, closing the gap left by a removal; for
        /// example, 0, 2, 3 becomes 0, 1, 2. JSON orders follow on the next SaveOrder.
        /// </summary>
        private void resetWatermarkItemOrder()
        {
            int order = 0;
            foreach (WatermarkListBoxItem wm in WatermarkListBoxItemSource.OrderBy(w => w.Order))
            {
                wm.Order = order;
                order++;
            }
        }

        /// <summary>
        /// Sets the position of the watermark to the center.
        /// </summary>
        private void SetPositionToCenter()
        {
            // Center is stored as 0 on both axes, the same value as DEFAULT_POS_X and
            // DEFAULT_POS_Y.
            this.WatermarkPositionX.Value = "0";
            this.WatermarkPositionY.Value = "0";
        }
        //Add a watermark
        public void AddWatermark()
        {
            //Sharing mark: off(private) when administrator and private no. under 20 watermarks
            if (ViewModelBase.IsAdministrator(false) == false)
            {
                // The choice is written into the template itself. Each call sets it again before
                // use, so an earlier call's value does not carry over.
                NEW_WATERMARK_TEMPLATE.sharing = "ns0000:Off";
            }
            else
            {
                int allWMCount = WatermarkList.Count;
                int publicWMCount = WatermarkList.Where(p => string.Equals(p.sharing, "ns0000:On", StringComparison.OrdinalIgnoreCase)).Count();
                int privateWMCount = allWMCount - publicWMCount;
                if (publicWMCount >= 30)
                {
                    NEW_WATERMARK_TEMPLATE.sharing = "ns0000:Off";
                }
                else if (privateWMCount >= 20)
                {
                    NEW_WATERMARK_TEMPLATE.sharing = "ns0000:On";
                }
                else
                {
                    NEW_WATERMARK_TEMPLATE.sharing = "ns0000:On";
                }
            }

            Guid gID = Guid.NewGuid();
            string defaultWMFont = PrintHelper.GetInstance().GetDefault("ns0000:JobWmFont");
            // The JSON order 0 is a placeholder. The list item gets Order equal to the previous
            // count, and SaveOrder later copies that into this object by matching the template's
            // name.
            JSONWatermark newWatermark = new JSONWatermark(gID.ToString(), NEW_WATERMARK_TEMPLATE.name,
                NEW_WATERMARK_TEMPLATE.text, NEW_WATERMARK_TEMPLATE.color, NEW_WATERMARK_TEMPLATE.colorR, NEW_WATERMARK_TEMPLATE.colorG, NEW_WATERMARK_TEMPLATE.colorB,
                NEW_WATERMARK_TEMPLATE.size, NEW_WATERMARK_TEMPLATE.angle,
                NEW_WATERMARK_TEMPLATE.repeat, NEW_WATERMARK_TEMPLATE.firstPageOnly, NEW_WATERMARK_TEMPLATE.textFontBox,
                NEW_WATERMARK_TEMPLATE.transparent, NEW_WATERMARK_TEMPLATE.transparentPercent, NEW_WATERMARK_TEMPLATE.fontStyle,
                NEW_WATERMARK_TEMPLATE.posX, NEW_WATERMARK_TEMPLATE.posY, defaultWMFont, NEW_WATERMARK_TEMPLATE.sharing, NEW_WATERMARK_TEMPLATE.defaultWatermarkName, NEW_WATERMARK_TEMPLATE.density, 0);
            WatermarkList.Add(newWatermark);
            // DirtyFlag true is set inside the item's constructor, before the handler is attached
            // below, so it does not trigger SaveOrder now.
            WatermarkListBoxItem newWatermarkBox = new WatermarkListBoxItem(newWatermark.name, GetWatermarkSharingByBool(newWatermark.sharing), true);
            newWatermarkBox.Order = WatermarkListBoxItemSource.Count();
            newWatermarkBox.PropertyChanged += WatermarkListBoxItem_PropertyChanged;
            WatermarkListBoxItemSource.Add(newWatermarkBox);
            // Cleared so the setter takes its full path: it validates and saves the outgoing
            // watermark, then loads the new one. It is then set so the new item stays selected
            // until it is named.
            EditingWaterMark = false;
            this.SelectedWatermarkListBoxItem = WatermarkListBoxItemSource[WatermarkListBoxItemSource.Count - 1];
            EditingWaterMark = true;
        }

        /// <summary>
        /// Lets the view mark the start or end of a name edit, which locks or unlocks selection
        /// changes.
        /// </summary>
        public void SetEditingWatermark(bool val)
        {
            EditingWaterMark = val;
        }

        /// <summary>
        /// Reacts to any property change of the name setting after construction, copying the list
        /// item's name into the JSON watermark at SelectedWatermark. The reselection runs under
        /// isEditing, so if the indexed item differs from the stored one the setter only stores and
        /// announces it.
        /// </summary>
        private void WatermarkNamePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!isInitialization)
            {
                isEditing = true;
                WatermarkList[SelectedWatermark].name = SelectedWatermarkListBoxItem.WatermarkName;
                this.SelectedWatermarkListBoxItem = WatermarkListBoxItemSource[SelectedWatermark];
                isEditing = false;
            }
        }

        /// <summary>
        /// Pushes the sharing value into both the list item's flag (true only for 'ns0000:On') and
        /// the JSON string at the same index.
        /// </summary>
        private void WatermarkSharingPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!isInitialization)
            {
                isEditing = true;
                WatermarkListBoxItemSource[SelectedWatermark].WatermarkSharing = GetWatermarkSharingByBool(WatermarkSharing.GetCurrentValue().ToString());
                WatermarkList[SelectedWatermark].sharing = WatermarkSharing.GetCurrentValue().ToString();
                this.SelectedWatermarkListBoxItem = WatermarkListBoxItemSource[SelectedWatermark];
                isEditing = false;
            }
        }

        /// <summary>
        /// Reacts only to notifications named 'IsVisible' from the color list. Presets map to RGB,
        /// for example Yellow to 255, 255, 0 and Cyan to 0, 255, 255, and an unlisted preset keeps
        /// 255, 0, 0. For 'ns0000:Other', the JSON and RGB settings are left alone so custom values
        /// survive.
        /// </summary>
        private void WatermarkFontColorPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "IsVisible")
                return;
            string ColorSetting = WatermarkFontColorList.GetCurrentValue().ToString();
            int watermarkColorR = 255;
            int watermarkColorG = 0;
            int watermarkColorB = 0;
            if (ColorSetting == "ns0000:Red")
            {
                watermarkColorR = 255;
                watermarkColorG = 0;
                watermarkColorB = 0;
            }
            else if (ColorSetting == "ns0000:Yellow")
            {
                watermarkColorR = 255;
                watermarkColorG = 255;
                watermarkColorB = 0;
            }
            else if (ColorSetting == "ns0000:Blue")
            {
                watermarkColorR = 0;
                watermarkColorG = 0;
                watermarkColorB = 255;
            }
            else if (ColorSetting == "ns0000:Green")
            {
                watermarkColorR = 0;
                watermarkColorG = 255;
                watermarkColorB = 0;
            }
            else if (ColorSetting == "ns0000:Magenta")
            {
                watermarkColorR = 255;
                watermarkColorG = 0;
                watermarkColorB = 255;
            }
            else if (ColorSetting == "ns0000:Cyan")
            {
                watermarkColorR = 0;
                watermarkColorG = 255;
                watermarkColorB = 255;
            }
            else if (ColorSetting == "ns0000:Black")
            {
                watermarkColorR = 0;
                watermarkColorG = 0;
                watermarkColorB = 0;
            }

            if (ColorSetting != "ns0000:Other")
            {
                WatermarkList[SelectedWatermark].colorR = watermarkColorR;
                WatermarkList[SelectedWatermark].colorG = watermarkColorG;
                WatermarkList[SelectedWatermark].colorB = watermarkColorB;

                WatermarkFontColorR.SetCurrentValue(watermarkColorR);
                WatermarkFontColorG.SetCurrentValue(watermarkColorG);
                WatermarkFontColorB.SetCurrentValue(watermarkColorB);

                PickerSelectedList = WatermarkFontColorList.GetCurrentValue().ToString();
            }
            // Raised in every case, so the picker shows or hides to match the current selection.
            OnPropertyChanged("ShowPicker");
        }

        private bool _isTouchPanel;

        /// <summary>
        /// Set once from HasTouchInput at the end of the constructor.
        /// </summary>
        public bool IsTouchPanel
        {
            get { return _isTouchPanel; }
            set { _isTouchPanel = value; OnPropertyChanged("IsTouchPanel"); }
        }


        /// <summary>
        /// Makes the form read-only, as UpdateUISettings does for shared watermarks seen by
        /// non-administrators. The color list is changed only on color printers, so elsewhere it
        /// keeps its state.
        /// </summary>
        private void DisableEditWatermark()
        {
            this.WatermarkPositionX.IsEnabled = false;
            this.WatermarkPositionY.IsEnabled = false;
            this.isCenterEnabled = false;
            this.WatermarkAngle.IsEnabled = false;
            this.isDefaultEnabled = false;

            this.WatermarkName.IsEnabled = false;
            this.WatermarkText.IsEnabled = false;
            this.WatermarkFontName.IsEnabled = false;
            this.WatermarkFontStyle.IsEnabled = false;
            this.WatermarkInstalledFontName.IsEnabled = false;
            if (PrintHelper.GetInstance().CurrentPrinterType == PrinterType.Color)
                this.WatermarkFontColorList.IsEnabled = false;
            this.WatermarkFontSize.IsEnabled = false;
            this.WatermarkTextFontBox.IsEnabled = false;
            this.WatermarkTransparent.IsEnabled = false;
            this.WatermarkFirstPageOnly.IsEnabled = false;
            this.WatermarkRepeat.IsEnabled = false;
            this.WatermarkSharing.IsEnabled = false;

            // The density slider is created lazily if needed, so that it can be locked as well.
            PrinterSetting wmdPSK = setting.SettingsList["ns0000:JobWmDensity"];
            if (wmdPSK.IsAvailable)
            {
                if (WatermarkDensitySliderSetting == null)
                    WatermarkDensitySliderSetting = new QualityAdjustmentPrinterSetting(wmdPSK as CustomValueSetting);
                WatermarkDensitySliderSetting.IsEnabled = false;
            }
        }
        /// <summary>
        /// Reverses DisableEditWatermark, including sharing. Callers that need sharing locked
        /// disable it again afterwards, as UpdateUISettings and VerifyCount do.
        /// </summary>
        private void EnableEditWatermark()
        {
            this.WatermarkPositionX.IsEnabled = true;
            this.WatermarkPositionY.IsEnabled = true;
            this.isCenterEnabled = true;
            this.WatermarkAngle.IsEnabled = true;
            this.isDefaultEnabled = true;

            this.WatermarkName.IsEnabled = true;
            this.WatermarkText.IsEnabled = true;
            this.WatermarkFontName.IsEnabled = true;
            this.WatermarkFontStyle.IsEnabled = true;
            this.WatermarkInstalledFontName.IsEnabled = true;
            if (PrintHelper.GetInstance().CurrentPrinterType == PrinterType.Color)
                this.WatermarkFontColorList.IsEnabled = true;
            this.WatermarkFontSize.IsEnabled = true;
            this.WatermarkTextFontBox.IsEnabled = true;
            this.WatermarkTransparent.IsEnabled = true;
            this.WatermarkFirstPageOnly.IsEnabled = true;
            this.WatermarkRepeat.IsEnabled = true;
            this.WatermarkSharing.IsEnabled = true;

            PrinterSetting wmdPSK = setting.SettingsList["ns0000:JobWmDensity"];
            if (wmdPSK.IsAvailable)
            {
                if (WatermarkDensitySliderSetting == null)
                    WatermarkDensitySliderSetting = new QualityAdjustmentPrinterSetting(wmdPSK as CustomValueSetting);
                WatermarkDensitySliderSetting.IsEnabled = true;
            }
        }

        #region Button events
        /// <summary>
        /// All start false. UpdateUISettings and the edit toggles set center, default, delete, up
        /// and down, and VerifyCount sets add.
        /// </summary>
        private bool _isCenterEnabled = false;
        private bool _isDefaultEnabled = false;
        private bool _isUpEnabled = false;
        private bool _isDownEnabled = false;
        private bool _isDeleteEnabled = false;
        private bool _isAddEnabled = false;

        private DelegateCommand _CenterCommand;
        private DelegateCommand _AddCommand;
        private DelegateCommand _DeleteCommand;

        #endregion

        #region Save/Cancel/Default
        /// <summary>
        /// Refuses while a new watermark still awaits a name, reusing the no-input message.
        /// Otherwise it validates the pending or current name and the fields, saves the form, and
        /// hands everything to WatermarkSettingViewModel before closing. Property bags are written
        /// only by saveLists(true).
        /// </summary>
        public override void Save()
        {
            if (EditingWaterMark)
            {
                ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorNoInputMessage(WatermarkWindowTitle + " - " + WatermarkNameTitle);
                return;
            }

            if (WatermarkCurrentEditName == "")
            {
                WatermarkCurrentEditName = SelectedWatermarkListBoxItem.WatermarkName;
            }
            if (!IsWatermarkNameValid(WatermarkCurrentEditName, SelectedWatermarkListBoxItem.Order) || !PerformErrorChecking())
                return;

            WatermarkList[SelectedWatermark].name = SelectedWatermarkListBoxItem.WatermarkName;
            // When two-color printing is off, the two-color type control is disabled.
            if (TwoColorSetting.GetCurrentValue().ToString() == "ns0000:Off") { TwoColorColorSetting.IsEnabled = false; }
            // Records on PrintHelper that this window was confirmed with OK.
            PrintHelper.GetInstance().IsWatermarkOKClicked = true;
            SaveSettings();
            saveLists(false);
            Close();
        }

        public override void Cancel()
        {
            // Hands back the copies taken in the constructor, so edits made to the shared objects
            // are dropped from the settings view model's list.
            WatermarkViewModel.watermarkList = OriginalWatermarkList;
            base.Cancel();
        }

        /// <summary>
        /// Resets the form, not the JSON; the values reach the JSON the next time SaveSettings
        /// runs. For a built-in watermark, the name and text are first restored to the localized
        /// default name, found by matching its ID in the default list.
        /// </summary>
        public override void Default()
        {
            if (this.WatermarkList[SelectedWatermark].defaultWMID.Contains("DefaultWatermark"))
            {
                foreach (JSONWatermark wm in WatermarkViewModel.getDefaultWatermarksList())
                {
                    if (wm.defaultWMID == this.WatermarkList[SelectedWatermark].defaultWMID)
                    {
                        string currentWMNameTranslate = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(wm.defaultWatermarkName);
                        this.SelectedWatermarkListBoxItem.WatermarkName = currentWMNameTranslate;
                        this.WatermarkList[SelectedWatermark].name = currentWMNameTranslate;
                        OnPropertyChanged("SelectedWatermarkListBoxItem");
                        this.WatermarkText.SetCurrentValue(currentWMNameTranslate);
                        break;
                    }
                }
            }
            this.WatermarkPositionX.Value = DEFAULT_POS_X;
            this.WatermarkPositionY.Value = DEFAULT_POS_Y;
            this.WatermarkAngle.Value = DEFAULT_ANGLE;

            Feature WatermarkFont = (Feature)this.WatermarkInstalledFontName;
            string DefaultWatermarkFont = PrintHelper.GetInstance().GetDefault("ns0000:JobWmFont");
            // If the printer's default font is not an option of the installed-font feature, a
            // fixed font option is selected by name instead.
            Option selectWatermarkFont = WatermarkFont[DefaultWatermarkFont];
            if (selectWatermarkFont == null)
            {
                selectWatermarkFont = WatermarkFont["MS PGothic"];
            }
            // unsupport Font must not be selected as the default value in the color model.
            WatermarkFont.CurrentlySelectedOption = selectWatermarkFont;
            Feature WatermarkStyle = (Feature)this.WatermarkFontStyle;
            WatermarkStyle.CurrentlySelectedOption = WatermarkStyle["ns0000:Regular"];
            // Color printers get red, with the custom RGB reloaded from the JSON watermark.
            // Non-color PCL printers instead get their density slider set to 127.
            if (IsColor == true)
            {
                Feature WatermarkFontColor = (Feature)this.WatermarkFontColorList;
                WatermarkFontColor.CurrentlySelectedOption = WatermarkFontColor["ns0000:Red"];

                CustomFontR = WatermarkList[SelectedWatermark].colorR;
                CustomFontG = WatermarkList[SelectedWatermark].colorG;
                CustomFontB = WatermarkList[SelectedWatermark].colorB;
            }
            else if (PrintHelper.GetInstance().IsPCL)
            {
                WatermarkDensitySliderSetting.Setting.Value = 127.ToString();
            }

            // Size, frame, transparency, first-page-only and repeat are reset to the same defaults
            // the template uses.
            this.WatermarkFontSize.Value = DEFAULT_FONT_SIZE;

            Feature WatermarkFontBox = (Feature)this.WatermarkTextFontBox;
            WatermarkFontBox.CurrentlySelectedOption = WatermarkFontBox["ns0000:None"];

            Feature WatermarkTransparent = (Feature)this.WatermarkTransparent;
            WatermarkTransparent.CurrentlySelectedOption = WatermarkTransparent["ns0000:On"];
            Feature WatermarkFirstPageOnly = (Feature)this.WatermarkFirstPageOnly;
            WatermarkFirstPageOnly.CurrentlySelectedOption = WatermarkFirstPageOnly["ns0000:Off"];
            Feature WatermarkRepeat = (Feature)this.WatermarkRepeat;
            WatermarkRepeat.CurrentlySelectedOption = WatermarkRepeat["ns0000:Off"];
        }
        #endregion
    }
}
