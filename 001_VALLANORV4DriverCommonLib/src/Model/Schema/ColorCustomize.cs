/*
 * Applies the administrator's color entries to three linked features: psk:PageOutputColor,
 * ns0000:JobTColor and ns0000:JobTColorType. Customize reads the map's psk:PageOutputColor entry
 * and acts only when that entry's mode agrees with the requested mode. It calls ApplyCustomize
 * with a two-color type when TColor is on and the color is psk:Color, and otherwise with the plain
 * color value, which ApplyMonoColor handles. Each path sets options first, runs DoConstraints on
 * the changed features, and only then disables and locks them. A "None" mode calls Unlock instead,
 * and no method here catches exceptions.
 */
using System.Collections.Generic;
using System.Linq;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
	public class ColorCustomize
	{
		/// <summary>
		/// Apply the given color option; when locking, TColor is switched off
		/// and TColorType is locked as well
		/// </summary>
		/// <param name="settings">PrintSettingsCollection</param>
		/// <param name="colorValue">Color value</param>
		/// <param name="isShouldLock">Whether to lock the features</param>
		private static void ApplyMonoColor(PrintSettingsCollection settings, string colorValue, bool isShouldLock)
		{
			// The lookups use as, so a setting of another type becomes null; only outputColor is
			// required, and the two-color features are optional.
			Feature outputColor = settings.SettingsList["psk:PageOutputColor"] as Feature;

			Feature tColor = settings.SettingsList["ns0000:JobTColor"] as Feature;
			Feature tColorType = settings.SettingsList["ns0000:JobTColorType"] as Feature;

			if (outputColor == null)
				return;

			// The requested value must be one of outputColor's options; otherwise the method
			// changes nothing.
			bool isOutputColorValueValid = outputColor.OptionList.Where(o => o.OptionName == colorValue).ToList().Count() > 0;
			if (isOutputColorValueValid)
			{
				// When not locking, TColorType's lock flag is cleared, but IsEnabled is left as it
				// is.
				if (!isShouldLock && tColorType != null)
					tColorType.IsLocked = false;

				if (isShouldLock && tColorType != null && tColor != null)
				{
					//need to set color setting "off">>> auto TColor's setting option (mono)>>> tColorType use minimum limit option 
					outputColor.SetCurrentOption("ns0000:Off");
					tColor.SetCurrentOption("ns0000:Off");
					// With a single option TColorType keeps its current choice; otherwise the
					// first listed option is taken.
					if (tColorType.OptionList.Count() > 1)
					{
						string minimumLimit = tColorType.OptionList[0].OptionName;
						tColorType.SetCurrentOption(minimumLimit);
					}

					settings.DoConstraints(settings.SettingsList["ns0000:JobTColor"], true);
					settings.DoConstraints(settings.SettingsList["ns0000:JobTColorType"], true);

					tColorType.IsEnabled = false;
					tColorType.IsLocked = true;
				}


				// Under Lock the order is: Off for output color and TColor, the first TColorType
				// option, their constraints, then the requested output value and its constraints,
				// and finally the lock.
				if (!isShouldLock)
					outputColor.IsLocked = false;
				//set color setting option
				outputColor.SetCurrentOption(colorValue);
				settings.DoConstraints(settings.SettingsList["psk:PageOutputColor"], true);

				if (isShouldLock)
				{
					outputColor.IsEnabled = false;
					outputColor.IsLocked = true;
				}
			}
		}
		/// <summary>
		/// Must be Color first to be applied.,otherwise the TColor Setting will 
		/// changed 
		/// </summary>
		/// <param name="outputColor"> Color </param>
		/// <param name="TColorType"> Custom Color </param>
		/// <param name="isShouldLock">Whether to lock the features</param>
		private static void ApplyCustomize(string outputColor, string TColorType = null, bool isShouldLock = false)
		{
			// Settings are fetched fresh from the manager on each call.
			PrintSettingsCollection settings = PrintSettingsManager.GetInstance().CurrentPrintSettings;

			Feature outputColorSetting = settings.SettingsList["psk:PageOutputColor"] as Feature;
			Feature tColorSetting = settings.SettingsList["ns0000:JobTColor"] as Feature;
			Feature tColorTypeSetting = settings.SettingsList["ns0000:JobTColorType"] as Feature;

			// A non-null TColorType selects the two-color path, where the first argument is not
			// read.
			if (TColorType != null)
			{
				if (tColorTypeSetting == null || tColorSetting == null || outputColorSetting == null)
					return;
				// The type name gets the ns0000: prefix, so "X" becomes "ns0000:X", and it must
				// appear in TColorType's option list or nothing changes.
				string twoColorValue = "ns0000:" + TColorType;
				bool isOptionValid = tColorTypeSetting.OptionList.Where(o => o.OptionName == twoColorValue).ToList().Count() > 0;

				if (isOptionValid)
				{
					// Output color and TColor are forced On before the type is set.
					outputColorSetting.SetCurrentOption("ns0000:On");
					tColorSetting.SetCurrentOption("ns0000:On");
					tColorTypeSetting.SetCurrentOption(twoColorValue);
					// This path clears only IsLocked, while Unlock restores IsEnabled as well.
					if (!isShouldLock)
					{
						outputColorSetting.IsLocked = false;
						tColorTypeSetting.IsLocked = false;
					}
					settings.DoConstraints(settings.SettingsList["psk:PageOutputColor"], true);
					settings.DoConstraints(settings.SettingsList["ns0000:JobTColor"], true);
					settings.DoConstraints(settings.SettingsList["ns0000:JobTColorType"], true);
					if (isShouldLock)
					{
						tColorTypeSetting.IsEnabled = false;
						tColorTypeSetting.IsLocked = true;

						outputColorSetting.IsEnabled = false;
						outputColorSetting.IsLocked = true;
					}
				}
			}
			else
			{
				ApplyMonoColor(settings, outputColor, isShouldLock);
			}
		}
		/// <summary>
		/// Unlock all locked color features
		/// </summary>
		private static void Unlock()
		{
			PrintSettingsCollection settings = PrintSettingsManager.GetInstance().CurrentPrintSettings;
			Feature outputColorSetting = settings.SettingsList["psk:PageOutputColor"] as Feature;
			Feature tColorSetting = settings.SettingsList["ns0000:JobTColor"] as Feature;
			Feature tColorTypeSetting = settings.SettingsList["ns0000:JobTColorType"] as Feature;

			// A feature that this model lacks is skipped, because a null here would throw to the
			// caller and this method has no catch.
			if (outputColorSetting != null && outputColorSetting.IsLocked)
			{
				outputColorSetting.IsLocked = false;
				outputColorSetting.IsEnabled = true;
				settings.DoConstraints(settings.SettingsList["psk:PageOutputColor"], true);
			}
			if (tColorTypeSetting != null && tColorTypeSetting.IsLocked)
			{
				tColorTypeSetting.IsLocked = false;
				tColorTypeSetting.IsEnabled = true;
				// Releasing TColorType reruns constraints on all three features, not just on
				// TColorType.
				settings.DoConstraints(settings.SettingsList["psk:PageOutputColor"], true);
				settings.DoConstraints(settings.SettingsList["ns0000:JobTColor"], true);
				settings.DoConstraints(settings.SettingsList["ns0000:JobTColorType"], true);
			}
		}

		public static void Customize(Dictionary<string, Dictionary<string, string>> JsonAdminCustomize, AdminCustomizeMode mode = AdminCustomizeMode.DEFAULT)
		{
			// The map must hold psk:PageOutputColor with Mode and Value; a missing key throws to
			// the caller.
			Dictionary<string, string> colorSetting = JsonAdminCustomize["psk:PageOutputColor"];

			if (colorSetting["Mode"] == "None")
			{
				Unlock();
				return;
			}

			string colorString = colorSetting["Value"];
			string colorMode = colorSetting["Mode"];
			// True only when the entry's mode is "Lock".
			bool isColorModeDefaultOrLock = colorMode == "Lock";
			bool isDataModeLock = mode == AdminCustomizeMode.LOCK;

			// Proceeds only when the entry and the call agree: a Lock entry with a LOCK call, or a
			// non-Lock entry with a non-LOCK call. For example, a "Default" entry with DEFAULT
			// applies unlocked, while a "Lock" entry with DEFAULT does nothing.
			if ((isColorModeDefaultOrLock && isDataModeLock) || (!isColorModeDefaultOrLock && !isDataModeLock))
			{
				// These keys are "TColor" and "TColorType", without a prefix.
				if (JsonAdminCustomize.ContainsKey("TColor"))
				{
					Dictionary<string, string> tColorSetting = JsonAdminCustomize["TColor"];

					bool isTwoColorOn = tColorSetting["Value"] == "On";

					// If TColor's mode differs from the color entry's mode, nothing is applied.
					if (tColorSetting["Mode"] == colorMode)
					{
						if (isTwoColorOn && colorString == "psk:Color")
						{
							// TColorType must be present here because it is read with the indexer;
							// if its mode differs, nothing is applied.
							Dictionary<string, string> tSetting = JsonAdminCustomize["TColorType"];
							string tColorTypeString = tSetting["Value"];
							if (tSetting["Mode"] == colorMode)
							{
								ApplyCustomize("Color", tColorTypeString, isDataModeLock);
								return;
							}
						}
						else
						{
							// When TColor is off or the color is not psk:Color, the color value is
							// applied alone.
							ApplyCustomize(colorString, null, isDataModeLock);
							return;
						}
					}
				}
				else
				{
					ApplyCustomize(colorString, null, isDataModeLock);
				}
			}
		}

	}

}
