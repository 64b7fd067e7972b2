/*
 * Splits a localized string, looked up by key at construction, into a tooltip title and a body.
 * The text before the first '\n' becomes the title and everything after it becomes the message,
 * and IsMessageVisible is set only when a '\n' was present.
 */
using VALLANOR.V4DriverCommonLib.Util;
using System;

namespace VALLANOR.V4DriverCommonLib.Utility
{
    public class ToolTipMessageHelper
    {
        private string _tooltipTitle = "";
        private string _tooltipMessage = "";
        private bool _isMessageVisible = false;

        public string TooltipTitle
        {
            set
            {
                // Null assignments are ignored, here and in TooltipMessage, so neither text ever
                // becomes null and each stays "" until a string is set.
                if (value != null)
                {
                    this._tooltipTitle = value;
                }
            }
            get
            {
                return _tooltipTitle;
            }
        }
        public string TooltipMessage
        {
            set
            {
                if (value != null)
                {
                    this._tooltipMessage = value;
                }
            }
            get
            {
                return _tooltipMessage;
            }
        }

        public bool IsMessageVisible
        {
            set
            {
                _isMessageVisible = value;
            }
            get
            {
                return _isMessageVisible;
            }
        }

        public ToolTipMessageHelper(string key)
        {
            var lookup = ServiceLocator.Default.GetService<ILocalizedStringLookup>();
            var tooltipMessage = lookup.GetString(key);

            // A null or empty lookup result leaves both texts empty and IsMessageVisible at its
            // default of false.
            if (string.IsNullOrEmpty(tooltipMessage))
            {
                this.TooltipTitle = "";
                this.TooltipMessage = "";
                return;
            }

            // Only '\n' splits the text, so with CRLF text the title keeps a trailing '\r'.
            // Example: "Paper\nTray 1\nTray 2" gives the title "Paper" and the message "Tray
            // 1\nTray 2", because the loop puts the inner break back. A trailing '\n' alone still
            // yields two parts, which gives an empty message with IsMessageVisible true.
            var splits = tooltipMessage.Split(new char[] { '\n' });
            if (splits.Length >= 2)
            {
                this.TooltipTitle = splits[0];
                this.TooltipMessage = "";
                for (int i = 1; i < splits.Length; ++i)
                {
                    if (i > 1) this.TooltipMessage += "\n";
                    this.TooltipMessage += splits[i];
                }
                this.IsMessageVisible = true;
            }
            else
            {
                this.TooltipTitle = splits[0];
                this.TooltipMessage = "";
                this.IsMessageVisible = false;
            }
        }
    }
}
