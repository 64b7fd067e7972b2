#region Using Directives

using System.Xml.Linq;

#endregion Using Directives
using System.ComponentModel;

using VALLANOR.V4DriverCommonLib.Model.Constraints;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    /// <summary>
    /// Represents each option of the given feature
    /// For e.g. an option for finishing is booklet finishing etc
    /// </summary>
    public class Option : INotifyPropertyChanged, IValueProvider
    {
        #region Fields

        private string _imagePath;
        private string _optionName;
        private string _displayName;
        private bool _isEnabled;
        private bool _isVisible;
        private string tooltipTitle = null;
        private string tooltipMessage = null;
        private bool isTooltipVisible = false; 


        #endregion Fields

        #region Constructor and Properties

        public static Option Deserialize(XElement source)
        {
            return null;
        }

        public void Serialize(XElement destination)
        {
            
        }

        /// <summary>
        /// Copy contructor 
        /// </summary>
        /// <param name="option"></param>
        public Option(Option option)
        {
            _optionName = option._optionName;
            _displayName = option._displayName;
            _imagePath = option._imagePath;
            _isEnabled = option._isEnabled;
            _isVisible = option._isVisible;
            ParentFeature = null;
            ErrorMessage = option.ErrorMessage;
            ConstrainedFeature = option.ConstrainedFeature;
            TooltipMessage = option.TooltipMessage;
            TooltipTitle = option.TooltipTitle;
        }

        /// <summary>
        /// Constructor with parameters
        /// </summary>
        /// <param name="optionName"></param>
        /// <param name="displayname"></param>
        /// <param name="imagePath"></param>
        public Option(string optionName, string displayname, string imagePath)
        {
            _optionName = optionName;
            _displayName = displayname;
            _imagePath = imagePath;
            _isVisible = true;
            _isEnabled = true;
        }

        /// <summary>
        /// Get /Set the path of the image to be shown in the UI
        /// </summary>
        public string ImagePath
        {
            get
            {
                return _imagePath;
            }
            set 
            {
                _imagePath = value;
                onPropertyChanged("ImagePath");
            }
        }

        /// <summary>
        /// Get the option name which is the attribute of the feature in the print ticket
        /// </summary>
        public string OptionName
        {
            get 
            { 
                return _optionName; 
            }
        }

        /// <summary>
        /// Get the option display name which is shown in text in the UI
        /// </summary>
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
                onPropertyChanged("DisplayName");
            }
        }

        /// <summary>
        /// Gets or sets the error message shown when this option has been disabled because of constraints
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets the feature name constrained by this error message
        /// </summary>
        public string ConstrainedFeature { get; set; }

        /// <summary>
        /// Overrite method to return the display name on the UI as a string
        /// For e.g. to show it in a text control
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// Get/Set value to indicate whether an option is allowed to be selected based on constraints or not
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set 
            {
                _isEnabled = value;
                onPropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// Get/Set value to indicate whether an option is to be shown on the UI based on constraints or not
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                _isVisible = value;
                onPropertyChanged("IsVisible");
            }
        }
        /// <summary>
        /// Get/Set the feature to which this option belongs
        /// For e.g. value of result of an option is booklet finishing
        /// then ParentFeature is ns0000:JobBookletFinishing
        /// </summary>
        public Feature ParentFeature { get; set; }

        public string TooltipTitle
        {
            get { return tooltipTitle; }
            set 
            {
                tooltipTitle = value;
                onPropertyChanged("TooltipTitle");
            }
        }

        public string PrevToolTip { get; private set; }

        /// <summary>
        /// A previous non-null message is kept in PrevToolTip. IsTooltipVisible follows whether the
        /// new message is non-empty.
        /// </summary>
        public string TooltipMessage
        {
            get { return tooltipMessage; }
            set 
            {
                // A null message does not overwrite the message kept in PrevToolTip.
                if (tooltipMessage != null)
                {
                    PrevToolTip = tooltipMessage;
                }
                tooltipMessage = value;
                IsTooltipVisible = (!string.IsNullOrEmpty(tooltipMessage));
                onPropertyChanged("TooltipMessage");
            }
        }

        public bool IsTooltipVisible
        {
            get { return isTooltipVisible; }
            set 
            { 
                isTooltipVisible = value;
                onPropertyChanged("IsTooltipVisible");
            }
        }

        #endregion Constructor and Properties

        #region Methods

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Methods


        /// <summary>
        /// Returns the option name when asked for its own feature's name, compared without case, or
        /// when the feature is a per-page item. Otherwise the question goes to the collection.
        /// ParentFeature and its ParentCollection must be set.
        /// </summary>
        public object ProvideValue(object item)
        {
            // if the item was the option name, (that is - being asked about which option it is) or if the option belong to a perPage setting (should cover any possible case, with maybe some variations in the result)
            // , return the opt name
            if ((item.ToString().Equals(this.ParentFeature.Name,System.StringComparison.OrdinalIgnoreCase))
                     || (this.ParentFeature != null && this.ParentFeature.ParentCollection.IsPerPageSettingItem(this.ParentFeature.Name)))
            {
                return OptionName;
            }
            else
            {
                // if not, forward it up the chain.
                return this.ParentFeature.ParentCollection.ProvideValue(item);
            }
        }

        /// <summary>
        /// Setters raise this even when the value has not changed.
        /// </summary>
        private void onPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

    }
}
