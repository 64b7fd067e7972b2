using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    /// <summary>
    /// View model for Per Page List Item Name Window
    /// </summary>
    public class PerPageListItemNameWindowViewModel : WindowViewModel
    {
        public const String WINDOW_ID = "PER_PAGE_LIST_ITEM_NAME_WINDOW";
        public PerPageListItemNameWindowViewModel():base(WINDOW_ID){}
        /// <summary>
        /// The name is edited on a separate CustomValueSetting built from the item's ListName. The
        /// item itself changes only on a successful Save, so closing any other way discards the
        /// edit.
        /// </summary>
        public PerPageListItemNameWindowViewModel(PerPageSettingListItem ListItem) : base(WINDOW_ID)
        {
            this.ListItem = ListItem;
            this.NameSetting = new CustomValueSetting(this.ListItem.ListName as CustomValueSetting);
            this.NameSetting.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_ListName");
            this.Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_EditListName");
        }

        #region Properties and Setters
        private PerPageSettingListItem _listItem;
        /// <summary>
        /// This is the Per Page List Item Object which contains
        /// all the properties in a per page list
        /// </summary>
        public PerPageSettingListItem ListItem
        {
            get { return _listItem; }
            set { _listItem = value;}
        }
        /// <summary>
        /// THis class is used to keep a copy of the List name
        /// inorder to support cancel and other scenarios
        /// </summary>
        public PrinterSetting NameSetting { get; set; }
        /// <summary>
        /// contains the name of the list being shown in the window
        /// </summary>
        public String ListName { get; set; }
        #endregion

        #region Private Methods
        private void ShowNameEmptyError()
        {
            ServiceLocator.Default.GetService<IMessageHandler>().ShowWarningMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("NOINPUT_ALERT")
                + " \n\n" + this.NameSetting.DisplayName, ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"));
        }
        #endregion

        #region Override Methods
        /// <summary>
        /// An empty name is rejected with a warning and the window stays open. Otherwise the edited
        /// value is written to the list item and the window closes.
        /// </summary>
        public override void Save()
        {
            if (String.IsNullOrEmpty(this.NameSetting.GetCurrentValue().ToString()))
            {
                ShowNameEmptyError();
                return;
            }
            this.ListItem.ListName.SetCurrentValue(this.NameSetting.GetCurrentValue());
            this.Close();
        }
        /// <summary>
        /// This resets the edited name to the localized default for this list number, for example
        /// the key JobPerPageSettingsDisplayName_List2 for list 2. The item is not changed until
        /// Save.
        /// </summary>
        public override void Default()
        {
            String listName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_List" + this.ListItem.ListNumber);
            this.NameSetting.SetCurrentValue(listName); 
        }
        #endregion
    }
}
