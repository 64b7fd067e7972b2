/*
 * Base view model for one tab or accordion section of the settings UI. The constructor stores the
 * tab id, localizes the header and wires DefaultCommand to the overridable LoadDefault. OnActivate
 * calls OnInitialActivation only the first time. The class also holds layout state bound by the
 * view: window size, expanded and scroll flags, edit and drag-drop modes, and the width and margin
 * of an optional area at the top right. Opening the accordion can ask FullAreaScrollViewerOperate
 * to scroll to it, unless code made the expansion.
 */
using System.Text;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using System.Windows.Input;
using System.Windows;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Tabs
{
    public abstract class TabViewModel : ViewModelBase
    {
        /// <summary>
        /// This is tracked per instance and set after the first OnActivate, so OnInitialActivation
        /// runs at most once for this tab.
        /// </summary>
        private bool isActivatedOnce;

        private bool _IsReady;
        /// <summary>
        /// Callers set this before expanding the accordion from code. AccordionOpened reads it to
        /// skip scrolling and then clears it.
        /// </summary>
        public bool IsAccordionExpandByCode;
        private bool _IsAccordionExpanded;
        private bool _IsCurrentScroll;
        /// <summary>
        /// When false, RightTopFunctionAreaWidth reads 0 regardless of the stored width.
        /// </summary>
        public bool IsExistRightTopFunctionArea = false;
        public FavoriteSettingViewModel FavoriteSettings { get; set; }
        private double _rightTopFunctionAreaWidth = 0;
        private double _rightTopFunctionAreaRightBlankWidth = 0;
        // A System.Windows.Thickness, held as object so that the class loads without WPF.
        private object _rightTopFunctionAreaMargin;
        private bool _isTabEditMode = false;
        private bool _isDragDropMode = false;

        public TabViewModel(string tabID, string displayString = "", bool isExpanded = false)
        {
            TabID = tabID;
            Header = ServiceLocator
                .Default
                .GetService<ILocalizedStringLookup>()
                .GetString(displayString);

            _IsAccordionExpanded = isExpanded;
            // Subclasses supply defaults through LoadDefault; the command ignores its parameter.
            DefaultCommand = new DelegateCommand(executeDefault);
        }
        public string TabID { get; private set; }

        public string Header { get; set; }

        public string IconPath { get; set; }

        public virtual bool IsReady
        {
            get
            {
                return _IsReady;
            }

            set
            {
                _IsReady = value;
                OnPropertyChanged("IsReady");
            }
        }

        public virtual void LoadDefault() { }

        public virtual void OnDeactivate() { }

        public virtual void RefreshIntWrapperViewModels() { }

        /// <summary>
        /// Subclasses override this to report validation errors; the base reports none.
        /// </summary>
        public virtual bool HasValidationErrors
        {
            get { return false; }
        }

        /// <summary>
        /// when UTs activated
        /// </summary>
        public virtual void OnActivate()
        {
            // For example, three activations call OnInitialActivation once, on the first.
            if (!isActivatedOnce)
            {
                OnInitialActivation();
                isActivatedOnce = true;
            }

        }

        /// <summary>
        /// Initialization once when Tab activated
        /// </summary>
        public virtual void OnInitialActivation() { }

        public virtual void SaveLayout() { }

        public ICommand DefaultCommand
        {
            get;
            private set;
        }

        private void executeDefault(object param)
        {
            LoadDefault();
        }

        private double _CurrentWindowSizeWidth;
        public virtual double CurrentWindowSizeWidth
        {
            get
            {
                return _CurrentWindowSizeWidth;
            }
            set
            {
                _CurrentWindowSizeWidth = value;
                OnPropertyChanged("CurrentWindowSizeWidth");
            }
        }

        private double _CurrentWindowSizeHeight;
        public virtual double CurrentWindowSizeHeight
        {
            get
            {
                return _CurrentWindowSizeHeight;
            }
            set
            {
                _CurrentWindowSizeHeight = value;
                OnPropertyChanged("CurrentWindowSizeHeight");
            }
        }

        public DelegateCommand CommandAtIsAccordionExpandedSetter { get; set; }


        /// <summary>
        /// Current expanded state of Tab
        /// </summary>
        public bool IsAccordionExpanded
        {
            get
            {
                return _IsAccordionExpanded;
            }
            set
            {
                // The state command runs on every set, even when the value is unchanged, and
                // before the change notification.
                _IsAccordionExpanded = value;
                if (CommandAtIsAccordionExpandedSetter != null)
                {
                    // Command to store expand/collapse state of FavoritesTab
                    CommandAtIsAccordionExpandedSetter.Execute(null);
                }
                OnPropertyChanged("IsAccordionExpanded");
            }
        }

        public bool IsCurrentScroll
        {
            get
            {
                return _IsCurrentScroll;
            }
            set
            {
                _IsCurrentScroll = value;
                OnPropertyChanged("IsCurrentScroll");
            }
        }

        public double RightTopFunctionAreaWidth
        {
            get
            {
                // The stored width is kept while the area is absent, so setting the flag to true
                // later exposes it. The setter raises no change notification.
                if(IsExistRightTopFunctionArea)
                {
                    return _rightTopFunctionAreaWidth;
                }
                else
                {
                    //NonUse ControlArea
                    return 0;
                }
            }
            set
            {
                _rightTopFunctionAreaWidth = value;
            }
        }

        public double RightTopFunctionAreaRightBlankWidth
        {
            get
            {
                return _rightTopFunctionAreaRightBlankWidth;
            }
            set
            {
                _rightTopFunctionAreaRightBlankWidth = value;
                // This notifies the margin rather than the width, because the margin getter
                // derives from this width until a margin is set explicitly.
                OnPropertyChanged("RightTopFunctionAreaMargin");
            }
        }

        public Thickness RightTopFunctionAreaMargin
        {
            get
            {
                // Unboxing to Thickness? turns the unset null into a margin on the right only, so
                // a blank width of 20 gives Thickness(0, 0, 20, 0). Once a margin is assigned, it
                // takes precedence and the blank width no longer affects it.
                return (Thickness?)_rightTopFunctionAreaMargin ?? new Thickness(0, 0, _rightTopFunctionAreaRightBlankWidth, 0);
            }
            set
            {
                _rightTopFunctionAreaMargin = value;
                OnPropertyChanged("RightTopFunctionAreaMargin");
            }
        }

        public ScrollToOpenedAccordionCommand FullAreaScrollViewerOperate { get; set; }

        public void AccordionOpened()
        {
            // A user expansion scrolls the viewer to this tab, but an expansion made by code does
            // not. The flag is cleared either way, so it applies to one opening only.
            if (!IsAccordionExpandByCode)
            {
                FullAreaScrollViewerOperate?.Invoke(this);
            }
            IsAccordionExpandByCode = false;
        }

        public bool IsTabEditMode
        {
            get
            {
                return _isTabEditMode;
            }
            set
            {
                _isTabEditMode = value;
                OnPropertyChanged("IsTabEditMode");
            }
        }

        public bool IsDragDropMode
        {
            get
            {
                return _isDragDropMode;
            }
            set
            {
                _isDragDropMode = value;
                OnPropertyChanged("IsDragDropMode");
            }
        }
    }

    /// <summary>
    /// Store TabName and DisplayName
    /// </summary>
    public class DisplayTab
    {
        public string DisplayName { get; set; }

        public string TabName { get; set; }
    }
}
