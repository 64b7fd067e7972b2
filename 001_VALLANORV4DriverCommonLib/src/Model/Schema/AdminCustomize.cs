/*
 * Holds the administrator's per-feature customizations and applies them to the current print
 * settings. They come from the queue property "AdministratorCustomize" as a static map from
 * feature name to a "Mode"/"Value" pair. Initialize must run first: it stores the Windows user
 * name in the user property bag, parses the JSON, and rewrites some entries. It turns
 * UseWindowsLoginID into JobKMUsername, and turns JobLayout or JobBooklet into the other one when
 * the current settings do not offer it. DoAdmistratorCustomize then walks the map and passes each
 * matching setting to DoAdmistratorCustomizeForPrintSetting, which sets the value and locks or
 * unlocks the setting by mode. The two getters answer per-feature queries, and failures inside
 * every try block are swallowed, so a malformed entry silently ends the current step.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
	public class AdminCustomize
	{
		/// <summary>
		/// Shared by every method here and assigned only by Initialize, so it stays null until a
		/// non-empty property parses; the apply and query methods return early on null. Each inner
		/// map is read as holding "Mode" and "Value" keys, and a missing one makes the indexer
		/// throw into the caller's catch.
		/// </summary>
		static Dictionary<string, Dictionary<string, string>> JsonAdminCustomize;

		/// <summary>
		/// User property bag key under which Initialize stores the current Windows user name.
		/// </summary>
		private const string WindowsLoginIDUPBKeyName = "WindowsLoginID";

		/// <summary>
		/// Get administrator customize JSON string.
		/// </summary>
		/// <returns></returns>
		public static Dictionary<string, Dictionary<string, string>> GetJsonAdminCustomize()
		{
			// Returns the live static dictionary, so changes a caller makes are seen by every
			// method here.
			return JsonAdminCustomize;
		}

		/// <summary>
		/// Initialize from queue PropertyBag "AdministratorCustomize"
		/// </summary>
		public static void Initialize()
		{
			string jsAdmCustomize = PrintHelper.GetInstance().GetQueuePropertyBagString("AdministratorCustomize");
			jsAdmCustomize = jsAdmCustomize.Trim();

			// Set windows login name.
			string winsId = System.Environment.UserName;
			// Stored before the empty check, so the login ID is recorded even when no
			// administrator customization exists.
			PrintHelper.GetInstance().SetUserPropertyBagString(WindowsLoginIDUPBKeyName, winsId, false, false);

			// An empty property returns before any assignment, so a dictionary from an earlier
			// call, if any, stays in place.
			if (jsAdmCustomize.Length == 0)
				return;
			try
			{
				// If parsing throws, the empty catch leaves the field unchanged and all rewrites
				// below are skipped.
				JsonAdminCustomize = ServiceLocator.Default.GetService<IJSONParser>().Parse<Dictionary<string, Dictionary<string, string>>>(jsAdmCustomize);
				PrintSettingsCollection settings;
				if (JsonAdminCustomize.ContainsKey("ns0000:UseWindowsLoginID"))
				{
					// Logic here: if UseWindowsLoginID is on and there is no JobKMUsername, we
					// copy all the properties from UseWindowsLoginID and change the ID to 
					// JobKMUsername to create the JSON.
					string mode = JsonAdminCustomize["ns0000:UseWindowsLoginID"]["Mode"];
					// Example: {"ns0000:UseWindowsLoginID":{"Mode":"Lock","Value":"true"}} with no
					// JobKMUsername entry gains "ns0000:JobKMUsername" with Mode "Lock" and the
					// current user name as Value. An existing JobKMUsername entry is kept as it
					// is, and the UseWindowsLoginID entry is removed either way.
					if (JsonAdminCustomize["ns0000:UseWindowsLoginID"]["Value"] == "true" && !JsonAdminCustomize.ContainsKey("ns0000:JobKMUsername"))
					{
						Dictionary<string, string> dic = new Dictionary<string, string>();
						dic.Add("Mode", mode);
						dic.Add("Value", winsId);
						JsonAdminCustomize.Add("ns0000:JobKMUsername", dic);
					}
					JsonAdminCustomize.Remove("ns0000:UseWindowsLoginID");
				}

				// get the current settings to see what we need to output.
				settings = PrintSettingsManager.GetInstance().CurrentPrintSettings;

				// now we need to do the logic on the booklet and layout printing to figure out.
				if (JsonAdminCustomize.ContainsKey("ns0000:JobLayout") && !settings.SettingsList["ns0000:JobLayout"].IsAvailable)
				{
					// We have "ns0000:JobLayout" but not "ns0000:JobBooklet" : need to create "ns0000:JobBooklet" and remove "ns0000:JobLayout"
					string mode = JsonAdminCustomize["ns0000:JobLayout"]["Mode"];
					// Maps layout to booklet: "ns0000:Bl4in1" becomes "ns0000:On", and any other
					// layout becomes "ns0000:Off"; the mode is carried over unchanged.
					string value = JsonAdminCustomize["ns0000:JobLayout"]["Value"] == "ns0000:Bl4in1" ? "ns0000:On" : "ns0000:Off";

					Dictionary<string, string> dic = new Dictionary<string, string>();
					dic.Add("Mode", mode);
					dic.Add("Value", value);
					// The same value is also written into the existing
					// psk:JobDuplexAllDocumentsContiguously entry; if that entry is absent the
					// indexer throws, the catch swallows it, and the booklet entry is not added.
					JsonAdminCustomize["psk:JobDuplexAllDocumentsContiguously"]["Value"] = value;
					JsonAdminCustomize.Add("ns0000:JobBooklet", dic);
					JsonAdminCustomize.Remove("ns0000:JobLayout");

				}
				else if (JsonAdminCustomize.ContainsKey("ns0000:JobBooklet") && !settings.SettingsList["ns0000:JobBooklet"].IsAvailable)
				{
					// We have "ns0000:JobBooklet" but not "ns0000:JobLayout" : need to create "ns0000:JobLayout" and remove "ns0000:JobBooklet"
					string mode = JsonAdminCustomize["ns0000:JobBooklet"]["Mode"];
					// Reverse mapping: "ns0000:On" becomes "ns0000:Bl4in1", and anything else
					// becomes "ns0000:Off".
					string value = JsonAdminCustomize["ns0000:JobBooklet"]["Value"] == "ns0000:On" ? "ns0000:Bl4in1" : "ns0000:Off";

					Dictionary<string, string> dic = new Dictionary<string, string>();
					dic.Add("Mode", mode);
					dic.Add("Value", value);
					JsonAdminCustomize["psk:JobDuplexAllDocumentsContiguously"]["Value"] = value;
					JsonAdminCustomize.Add("ns0000:JobLayout", dic);
					JsonAdminCustomize.Remove("ns0000:JobBooklet");
				}
			}
			catch
			{

			}
		}

		public static void DoAdmistratorCustomizeForPrintSetting(PrinterSetting setting)
		{
			// Only settings that are available and have an entry in the map are touched.
			if (!setting.IsAvailable || JsonAdminCustomize == null || !JsonAdminCustomize.ContainsKey(setting.Name))
				return;

			try
			{
				// Matches on the exact runtime type name, so a subclass of Feature or
				// CustomValueSetting with another name falls through and nothing happens.
				Type t = setting.GetType();
				string mode = JsonAdminCustomize[setting.Name]["Mode"];
				string adminValue = JsonAdminCustomize[setting.Name]["Value"];

				if (t.Name == "Feature")
				{
					Feature featureSetting = setting as Feature;
					if (featureSetting == null)
						return;
					// An admin option counts only if the feature lists it and that option is both
					// enabled and visible.
					bool isOptionValid = featureSetting.OptionList.Where(o => o.OptionName == adminValue && o.IsEnabled && o.IsVisible).ToList().Count() > 0;
					// Lock disables and locks the feature even when the value is invalid, which
					// keeps its current option. Default sets a valid value but leaves the lock
					// state alone, and any other mode, such as "None", only releases an existing
					// lock.
					if (mode == "Lock")
					{
						if (isOptionValid)
						{
							featureSetting.SetCurrentOption(adminValue);
						}
						featureSetting.IsEnabled = false;
						featureSetting.IsLocked = true;
					}
					else if (mode == "Default" && isOptionValid)
					{
						featureSetting.SetCurrentOption(adminValue);
					}
					else if (featureSetting.IsLocked)
					{
						featureSetting.IsEnabled = true;
						featureSetting.IsLocked = false;
					}
				}
				else if (t.Name == "CustomValueSetting")
				{
					CustomValueSetting customValueSetting = setting as CustomValueSetting;
					if (customValueSetting == null)
						return;

					// Unlike features, custom values are passed to SetCurrentValue without any
					// validity check.
					if (mode == "Lock")
					{
						customValueSetting.SetCurrentValue(adminValue);
						customValueSetting.IsEnabled = false;
						customValueSetting.IsLocked = true;
					}
					else if (mode == "Default")
					{
						customValueSetting.SetCurrentValue(adminValue);
					}
					else if (customValueSetting.IsLocked)
					{
						customValueSetting.IsEnabled = true;
						customValueSetting.IsLocked = false;
					}
				}
			}
			catch
			{

			}
		}

		public static void DoAdmistratorCustomize()
		{
			if (JsonAdminCustomize == null)
				return;

			try
			{
				String openedByPrintExe = PrintHelper.GetInstance().GetUserPropertyBagString("OpenedByPE", false, false);
				// When "OpenedByPE" is "true", entries in Default mode are skipped so only Lock
				// and other modes apply; otherwise every entry whose key is a known setting is
				// applied.
				bool isPrintExeOpened = (openedByPrintExe == "true") ? true : false;
				// Get tje current settings
				PrintSettingsCollection settings = PrintSettingsManager.GetInstance().CurrentPrintSettings;
				foreach (string k in JsonAdminCustomize.Keys)
				{
					string mode = JsonAdminCustomize[k]["Mode"];
					if (settings.SettingsList.ContainsKey(k))
					{
						if (!isPrintExeOpened || mode != "Default")
						{
							DoAdmistratorCustomizeForPrintSetting(settings.SettingsList[k]);
						}
					}
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// Returns the admin Value for Default or Lock entries; a null map, a missing entry,
		/// another mode or a missing key inside the entry each yields an empty string.
		/// </summary>
		public static string GetAdminCustomizeDefaultOrLockValue(string feature)
		{
			if (JsonAdminCustomize == null)
				return "";

			try
			{
				if (JsonAdminCustomize.ContainsKey(feature))
				{
					if (JsonAdminCustomize[feature]["Mode"] == "Default" ||
					    JsonAdminCustomize[feature]["Mode"] == "Lock")
					{
						return JsonAdminCustomize[feature]["Value"];
					}
				}
				return "";
			}
			catch
			{

			}
			return "";
		}

		/// <summary>
		/// Returns administrator customize mode ( Default, Lock, or None) for a given printoptions
		/// item. 
		/// </summary>
		/// <param name="feature"></param>
		/// <returns></returns>
		public static AdminCustomizeMode GetAdminCustomizeMode(string feature)
		{
			if (JsonAdminCustomize == null)
				return AdminCustomizeMode.NONE;

			try
			{
				if (JsonAdminCustomize.ContainsKey(feature))
				{
					if (JsonAdminCustomize[feature]["Mode"] == "Default")
						return AdminCustomizeMode.DEFAULT;

					if (JsonAdminCustomize[feature]["Mode"] == "Lock")
						return AdminCustomizeMode.LOCK;
				}
				else
					return AdminCustomizeMode.NONE;
			}
			catch
			{
				return AdminCustomizeMode.NONE;
			}

			// A present entry whose Mode is neither "Default" nor "Lock", such as "None", falls
			// through to NONE here.
			return AdminCustomizeMode.NONE;
		}
	}
}
