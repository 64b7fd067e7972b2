/*
 * Keeps an ordered column of setting view models for a tab editor, with no two sharing a
 * ControlId, and stores it as a list of control IDs in a user property bag. Load reads the stored
 * list for a key, or falls back to the column's default list when none is returned, creating each
 * setting through the factory. Save writes the IDs back. The move and remove methods act on the
 * currently selected item and return the item the caller should select next.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
	public class MyTabColumnSettingItem : ViewModelBase
	{
		public SettingViewModel ViewModel { get; private set; }

		public MyTabColumnViewModel Parent { get; private set; }

		private string _sideImagePath;
		public string SideImagePath
		{
			get { return _sideImagePath; }
			set 
			{ 
				_sideImagePath = value; 
				OnPropertyChanged("SideImagePath");
			}
		}

		public List<string> SideImagePathList = new List<string>
		{
			"/VALLANOR.V4PrinterExtension;Component/Resources/png/icon/03_Layout_nupp_H_02.png",
			"/VALLANOR.V4PrinterExtension;Component/Resources/png/icon/03_Layout_nupp_H_01.png"
		};

		public MyTabColumnSettingItem (SettingViewModel viewModel, MyTabColumnViewModel parent)
		{
			ViewModel = viewModel;
			Parent = parent;
			SideImagePath= "";
		}

		public override string ToString ()
		{
			return ViewModel.DisplayName;
		}
	}

	public class MyTabColumnViewModel : ViewModelBase
	{
		public ObservableCollection<MyTabColumnSettingItem> Settings { get; private set; }

		private MyTabColumnSettingItem _currentlySelectedSetting;
		public string DisplayName { get; set; }
		

		public MyTabColumnViewModel(string displayName)
		{
			Settings = new ObservableCollection<MyTabColumnSettingItem>();
			DisplayName = displayName;
		}

		public void Save(string which)
		{
			List<string> savelist = new List<string>();
			foreach (var item in Settings)
			{
				savelist.Add(item.ViewModel.ControlId);
			}
			// An empty column is stored as the single marker "EMPTY" rather than as an empty list,
			// and Load stops reading when it reaches that marker.
			if (0 == Settings.Count)
			{
				savelist.Add("EMPTY");

			}
			PrintHelper.GetInstance().SetUserPropertyBagList(which, savelist, false, false);
		}

		public void Load(string which, int column)
		{
			List<string> bag = PrintHelper.GetInstance().GetUserPropertyBagList(which, false, false);
			// With no stored list for this key, the default IDs for the panel named after this
			// column index are used. If there are none, the column is left unchanged.
			if (bag == null)
			{
				List<string> setDefault = EditMyTabWindowViewModel.GetDefault(EditMyTabWindowViewModel.GetPanelName(column));
				if (setDefault == null)
				{
					return;
				}
				SettingViewModelFactory factory = SettingViewModelFactory.GetInstance();

				foreach (string definitionID in setDefault)
				{
					SettingViewModel viewModel = factory.CreateViewModel(definitionID);
					// IDs the factory cannot turn into a view model are skipped, and the rest
					// still load.
					if (viewModel == null)
					{
						continue;
					}
					AddSetting(viewModel);
				}
			}
			else
			{

				foreach (string definitionID in bag)
				{
					// The marker ends reading, so a saved empty column loads nothing and any IDs
					// after the marker are ignored.
					if (definitionID == "EMPTY")
					{
						break;
					}
					SettingViewModel viewModel = SettingViewModelFactory.GetInstance().CreateViewModel(definitionID);
					if (viewModel == null)
					{
						continue;
					}
					AddSetting(viewModel);
				}
			}
		}

		public MyTabColumnSettingItem MoveSettingDown()
		{
			int index = Settings.IndexOf(CurrentlySelectedSetting);
			// With 3 items, index 2 is the last and is not moved. Index -1 means the selection is
			// null or not in the list.
			if (index > -1 && index < Settings.Count - 1)
				Settings.Move(index, index + 1);
			return CurrentlySelectedSetting;
		}

		public MyTabColumnSettingItem MoveSettingUp()
		{
			int index = Settings.IndexOf(CurrentlySelectedSetting);
			if (index > 0)
				Settings.Move(index, index - 1);
			return CurrentlySelectedSetting;
		}

		public void MoveCurrentlySelectedSettingDown()
		{
			// IndexOf gives -1 for a missing selection, so index becomes 0 and the first item gets
			// selected. At the last item, index equals Count and nothing changes.
			int index = Settings.IndexOf(_currentlySelectedSetting) + 1;
			if (index >= 0 && index < Settings.Count)
				CurrentlySelectedSetting = Settings[index];
		}

		public MyTabColumnSettingItem CurrentlySelectedSetting
		{
			get { return _currentlySelectedSetting; }
			set
			{ 
				_currentlySelectedSetting = value;
				OnPropertyChanged("CurrentlySelectedSetting");
			}
		}

		public MyTabColumnSettingItem RemoveCurrentlySelected()
		{
			if (Settings.Contains(CurrentlySelectedSetting))
			{
				var index = Settings.IndexOf(CurrentlySelectedSetting);
				Settings.Remove(CurrentlySelectedSetting);
				// The item now sitting at the removed position is returned, or the new last item
				// if the last one was removed. For example, removing index 2 of 3 leaves 2 items
				// and returns index 1. An emptied list gives -1 and null.
				if (index >= Settings.Count) index = Settings.Count-1;	
				if (index >= 0) 
					return Settings[index];
				else 
					return null;
			}
			else
			{
				return null;
			}
		}

		public MyTabColumnSettingItem AddSetting(SettingViewModel setting)
		{
			// A setting whose ControlId is already present is refused with null, which also keeps
			// Load from adding repeated IDs.
			if (HasSetting(setting.ControlId))
				return null;

			var item = new MyTabColumnSettingItem(setting, this);
			Settings.Add(item);
			return item;
		}

		public bool HasSetting(string controlId)
		{
			for (int i = 0; i < Settings.Count; ++i)
			{
				if (Settings[i].ViewModel.ControlId == controlId)
					return true;
			}
			return false;
		}
	}
}
