/*
 * Lets the user pick a custom watermark font color, while the red, green and blue values
 * themselves live in the parent WatermarkWindowViewModel. The constructor snapshots the parent's
 * values, and the setters write straight through to the parent. Cancel restores the snapshot and
 * the parent's color list. Save records the list's current value in PickerSelectedList so that a
 * later Cancel can reselect it.
 */
using System.Text;
using System.Windows;

using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{   
    public class ColorPickerWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "COLOR_PICKER";

        private WatermarkWindowViewModel parentModel = null;       

        public PrinterSetting WatermarkFontColorR { get; set; }

        public PrinterSetting WatermarkFontColorG { get; set; }

        public PrinterSetting WatermarkFontColorB { get; set; }

        /// <summary>
        /// Snapshot of the parent's color taken at construction, which Cancel writes back because
        /// the setters change the parent immediately.
        /// </summary>
        private int tmpR = 0;
        private int tmpG = 0;
        private int tmpB = 0;

        /// <summary>
        /// Reads and writes the parent directly, and values above 255 are stored as 255.
        /// </summary>
        public int CustomFontR
        {
            get { return (this.parentModel.CustomFontR); }
            set
            {
                // The check compares the raw input, so with 255 stored, setting 300 still gets
                // past it, stores 255 and raises the change event.
                if (this.parentModel.CustomFontR == value)
                { return; }

                this.parentModel.CustomFontR = ((value > 255) ? 255 : value);
                this.OnPropertyChanged("CustomFontR");
            }
        }


        public int CustomFontG
        {
            get { return (this.parentModel.CustomFontG); }
            set
            {
                if (this.parentModel.CustomFontG == value)
                { return; }

                this.parentModel.CustomFontG = ((value > 255) ? 255 : value);
                this.OnPropertyChanged("CustomFontG");
            }
        }


        public int CustomFontB
        {
            get { return (this.parentModel.CustomFontB); }
            set
            {
                if (this.parentModel.CustomFontB == value)
                { return; }
                this.parentModel.CustomFontB = ((value > 255) ? 255 : value);
                this.OnPropertyChanged("CustomFontB");
            }
        }                

        public ColorPickerWindowViewModel(WatermarkWindowViewModel Parent)
            : base(WINDOW_ID)
        {
            Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_COLOR");

            // This must be set before the assignments below because every setter reads
            // parentModel; assigning the parent's own value back returns early without raising a
            // change event.
            this.parentModel = Parent;

            CustomFontR = Parent.CustomFontR;
            CustomFontG = Parent.CustomFontG;
            CustomFontB = Parent.CustomFontB;

            tmpR = Parent.CustomFontR;
            tmpG = Parent.CustomFontG;
            tmpB = Parent.CustomFontB;
        }

        public override void Save()
        {
            // Remembers the selection in effect at Save, which Cancel reapplies after Revert.
            parentModel.PickerSelectedList = parentModel.WatermarkFontColorList.GetCurrentValue().ToString();
            base.Save();
        }

        /// <summary>
        /// True when the two pairs hold the same values in either order: (1, 2) against (2, 1) or
        /// (1, 2) is true, and (1, 2) against (1, 3) is false.
        /// </summary>
        private bool areEquallyStrong(int yourLeft, int yourRight, int friendsLeft, int friendsRight)
        {
            if (yourLeft == friendsLeft)
            {
                return (yourRight == friendsRight);
            }
            else
            {
                return ((yourLeft == friendsRight) && (yourRight == friendsLeft));
            }
        }
        
        public override void Cancel()
        {
            CustomFontR = tmpR;
            CustomFontG = tmpG;
            CustomFontB = tmpB;

            // Revert runs first, and then a saved selection, if one exists, overrides what Revert
            // restored.
            parentModel.WatermarkFontColorList.Revert();
            if (parentModel.PickerSelectedList != null)
            {
                parentModel.WatermarkFontColorList.SetCurrentValue(parentModel.PickerSelectedList);
            }

            this.Result = WindowResult.Cancel;
            this.Close();
        }
    }
}
