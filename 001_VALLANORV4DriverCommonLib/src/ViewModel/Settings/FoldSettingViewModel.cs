/*
 * Loads the fold setting and its fold-pages sub-setting from the current print settings into this
 * view model when Invoke runs. InitViewModel picks the fold key by driver type, decides whether
 * the pages setting is shown, and sets the display name and icons. It also subscribes to
 * constraint completion, so the pages setting is hidden and disabled whenever the fold setting is
 * hidden.
 */
using System;
using System.Collections.Generic;
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
	public class FoldSettingViewModel : SettingViewModel
	{
		public PrinterSetting FoldSetting { get; set; }
		public PrinterSetting FoldingPagesSetting { get; set; }

		public FoldSettingViewModel()
		{
		}

		/// <summary>
		/// InitViewModel runs before base.Invoke, so the settings and DisplayName are already set
		/// when the base logic runs.
		/// </summary>
		public override void Invoke()
		{
			InitViewModel();
			base.Invoke();
		}

		private void InitViewModel()
		{
			if (PrintHelper.GetInstance().IsKMorMicrosoftInboxDriver())
			{
				FoldSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:DocumentFold"];
			}
			else
			{
				FoldSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobFolding"];
			}
			FoldingPagesSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobFoldPages"];
			if (FoldingPagesSetting.IsAvailable)
			{
				FoldingPagesSetting.IsVisible = true;
				// The pages setting stays visible only for the two named fold options; both sides
				// are upper-cased, so letter case does not matter.
				if ((FoldSetting as Feature).CurrentlySelectedOption.OptionName.ToUpper() != "ns0000:HFOLDOSEL".ToUpper()
					&& (FoldSetting as Feature).CurrentlySelectedOption.OptionName.ToUpper() != "ns0000:LFOLDISEL".ToUpper())
				{
					FoldingPagesSetting.IsVisible = false;
				}
			}
			DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobFolding"));
			SecondLayerItems = new System.Collections.Generic.List<string>() { "ns0000:JobFoldPages" };
			PrintSettingsManager.GetInstance().CurrentPrintSettings.OnConstraintsCompleted += Setting_ConstraintsCompleted;


			FeatureOptionIconPathLoader.MakeFeatureIconConditions(FoldSetting as Feature);
			(FoldSetting as Feature).UpdateImagePaths();

		}

		private void Setting_ConstraintsCompleted(object sender, ConstraintsCompletedEventArgs e)
		{
			if (!FoldSetting.IsVisible)
			{
				FoldingPagesSetting.IsVisible = false;
				FoldingPagesSetting.IsEnabled = false;
			}
		}
	}
}
