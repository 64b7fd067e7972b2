/*
 * Models one named setting as a string value with change tracking, plus a checkbox variant and a
 * list that holds settings by name. Property keeps the first value ever assigned as a baseline, so
 * IsDirty compares the current value with it, and ApplyValue moves that baseline. BooleanProperty
 * stores its state in the same string as "1" or "0". PropertyListViewModel keeps one entry per
 * PropertyName, finds entries by linear search and copies values into its entries through
 * CopyFromProperty. ValueToWrite is the string form to be saved, encrypted when IsEncrypted is
 * set.
 */
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace QPBEditor.Utility
{
    // ModelFactory에 의해서 Class명으로 Instance가 생성됨, 수정시 ModelFactory도 수정 필요
    [Obfuscation(Exclude = true)]
    public class BooleanProperty : Property
    {
        public delegate void ChangeHandler();
        /// <summary>
        /// This is a single slot: LinkCheckChangedHandler replaces rather than adds, so at most one
        /// callback runs when Checked is set.
        /// </summary>
        private ChangeHandler _checkChangedHandler;

        public BooleanProperty(string propertyName) : base(propertyName)
        {
            _checkChangedHandler = null;
        }

        public BooleanProperty(BooleanProperty otherProperty) : base(otherProperty)
        {
            // The base copy already took Value and the baseline from the other property; setting
            // Checked then rewrites Value as "1" or "0", so an other Value such as "" becomes "0"
            // here. The baseline stays as copied unless it was null. The handler is still null at
            // this point, so no callback fires.
            Checked = otherProperty.Checked;
            _checkChangedHandler = null;
        }

        public bool Checked
        {
            get
            {
                // Only the exact string "1" reads as checked; "0", "", "true" or null all read
                // false.
                return Value == "1";
            }

            set
            {
                if (value)
                {
                    Value = "1";
                }
                else
                {
                    Value = "0";
                }

                // The callback runs after Value is assigned and before the Checked notification,
                // and it fires on every assignment, even when the state does not change.
                if (_checkChangedHandler != null)
                {
                    _checkChangedHandler();
                }

                OnPropertyChanged("Checked");
            }
        }

        public bool NotChecked
        {
            get
            {
                return !Checked;
            }

            // Writes the inverse of value into Value and raises only the "Checked" notification;
            // this setter does not invoke the linked callback.
            set
            {
                if (value)
                {
                    Value = "0";
                }
                else
                {
                    Value = "1";
                }

                OnPropertyChanged("Checked");
            }
        }

        public override Property Clone()
        {
            return new BooleanProperty(this);
        }

        /// <summary>
        /// Passing null removes the callback.
        /// </summary>
        public void LinkCheckChangedHandler(ChangeHandler handler)
        {
            _checkChangedHandler = handler;
        }

    }


    public class Property: ViewModelBase
    {
        private bool _isValueTypeJsonString = false;    // qd 변환 작업을 해야하는 경우 확인용

        public string _displayName;

        public bool _IsEnabled;
        /// <summary>
        /// Neither constructor sets this, so every instance, clones included, starts with IsVisible
        /// false until the property is set.
        /// </summary>
        public bool _IsVisible;

        // Value가 바뀐 경우를 체크해야하기 때문에 초기값 저장 필요
        private string _initialValue = null;

        //------------------------------
        private string _propertyName;
        private string _value;
        //------------------------------

        public Property(string propertyName)
        {
            // 한글지원
            IsUnicodeSupported = true;
            _propertyName = propertyName;

            // Going through the setter from the default false raises an IsEnabled notification
            // during construction.
            IsEnabled = true;
        }

        /// <summary>
        /// Copies the value, baseline, display name and flags by assigning the fields directly,
        /// which bypasses the Value check and its notification. IsVisible and IsValueTypeJsonString
        /// are not copied and keep their defaults of false.
        /// </summary>
        public Property(Property other)
        {
            IsUnicodeSupported = other.IsUnicodeSupported;
            _propertyName = other._propertyName;

             // 초기값에 백업하면 값이 변경되어도 변경되지 않는다.
            _initialValue = other._initialValue;
            _value = other._value;
            
            _displayName = other._displayName;
            IsEncrypted = other.IsEncrypted;
            IsEnabled = other.IsEnabled;
            MaxLength = other.MaxLength;
        }

        public virtual Property Clone()
        {
            return new Property(this);
        }

        public string PropertyName
        {
            get { return _propertyName; }
        }

        private bool isValueOk(string value)
        {
            // A MaxLength of zero or less means no limit; with MaxLength 5, "abcdef" is rejected.
            if (MaxLength > 0 && value.Length > MaxLength)
                return false;



            if (!IsUnicodeSupported)
            {
                // Any UTF-8 byte above 127 marks a non-ASCII character: "abc" passes, while "é"
                // encodes as two bytes above 127 and fails.
                byte[] ar = Encoding.UTF8.GetBytes(value);

                foreach (byte c in ar)
                {
                    if (c > 127)        // not first 128 characters of UTF-8
                        return false;
                }

                return true;
            }
            return true;
        }

        public string Value
        {
            get { return _value; }
            // The first non-null assignment becomes the baseline before the check, so it is
            // recorded even when isValueOk rejects it; assigning null leaves the baseline unset,
            // and the next value becomes the baseline.
            set
            {
                // 최초 값을 넣어줄 때 체크해줌.
                // 예외 발생 체크, 생성자 초기화에 Value값을 입력하는 순서를 바꿔준다.
                if (this._initialValue == null)        // 한글 체크하지 않음
                    this._initialValue = value;

                // A rejected value leaves the previous _value in place, but the Value notification
                // below is still raised, so bound views re-read the old value.
                if ( isValueOk(value) )
                    _value = value;

                OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// V4Driver의 json 형태로 되어있는 레지스트리 key값인지 체크.. 
        /// 자바스크립트로 작성된 설정폼이 있어서 qpb에서 작업해야하는 경우가 있으며 이럴
        /// 경우 experience json을 참조해서 qd로 바꿔야할 수도 있다.
        /// </summary>
        public bool IsValueTypeJsonString {
            get {
                return _isValueTypeJsonString;
            }
            set {
                _isValueTypeJsonString = value;
            }
        }

        /// <summary>
        /// This is set-only and moves the baseline, so IsDirty compares against this value from now
        /// on; for example, ApplyValue = Value makes IsDirty false.
        /// </summary>
        public string ApplyValue
        {
            set 
            {
                _initialValue = value;
            }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                if (_displayName != value)
                {
                    _displayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }

        public bool IsUnicodeSupported
        {
            get;
            set;
        }

        /// <summary>
        /// Selects whether ValueToWrite passes Value through EncryptionPInvoke.EncryptString or
        /// returns it as is.
        /// </summary>
        public bool IsEncrypted
        {
            get;
            set;
        }

        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                if (_IsEnabled != value)
                {
                    _IsEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        public bool IsVisible
        {
            get { return _IsVisible; }
            set
            {
                if (_IsVisible != value)
                {
                    _IsVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }

        //! 최대 입력 문자 길이(QPB 프로퍼티만 처리 가능)
        public int MaxLength
        {
            get;
            set;
        }

        public bool IsDirty
        {
            get
            {
                // String != compares contents, so setting Value back to the baseline text clears
                // the dirty state: with baseline "A", Value "B" is dirty, and Value "A" again is
                // not.
                return _value != _initialValue;
            }
        }

        //! Property의 값을 string으로 반환. 
        public string ValueToWrite
        {
            get
            {
                string encryptResult;

                if (IsEncrypted)
                {
                    // 패스워드인 경우
                    encryptResult = EncryptionPInvoke.EncryptString(this.Value.ToString());
                }
                else
                {
                    // 암호화 하지 않는 경우
                    encryptResult = this.Value.ToString();
                }

                if (string.IsNullOrEmpty(encryptResult))
                {
                    // 프로퍼티 값이 비어있다면 값을 저장하지 않기 때문에 공백으로 세팅해준다.
                    // QPB 엔진이 false 가 나오지 않도록 하기 위함.
                    return " ";
                }
                else
                {
                    return encryptResult;
                }
            }
        }
    }

    // Property List Item View Model
    [Obfuscation(Exclude = true)]
    public class PropertyListViewModel : BaseViewModel
    {
        private List<Property> _propertyList;

        public PropertyListViewModel()
        {
            _propertyList = new List<Property>();
        }

        /// <summary>
        /// The linear scan keeps PropertyName unique: the first property added under a name wins,
        /// and later ones with the same name are dropped without notice.
        /// </summary>
        public void AddProperty(Property property)
        {
            //Dictionary 애들고 만들면 xaml에서 사용하기 힘들다. 그래서, 같은 key가 들어갔는지 찾아서 체크하는 루틴을 만듬.
            for (int loop = 0; loop < _propertyList.Count; loop++)
            {
                if (property.PropertyName == _propertyList[loop].PropertyName)
                {
                    // 같은 Property name이 있으면 추가 안함.
                    return;
                }
            }

            _propertyList.Add(property);
        }

        public IEnumerable<Property> PropertyList
        {
            get { return _propertyList; }
        }


        /// <summary>
        /// Returns the first entry whose PropertyName matches exactly, with case counting, or null
        /// when none does.
        /// </summary>
        public Property GetProperty(string propertyName)
        {
            for (int loop = 0; loop < _propertyList.Count; loop++)
            {
                if (propertyName == _propertyList[loop].PropertyName)
                {
                    return _propertyList[loop];
                }
            }

            return null;
        }

        /// <summary>
        /// Copies only Value and IsValueTypeJsonString, and does nothing when the target name is
        /// absent or the source Value is null. The target's own Value setter applies its MaxLength
        /// and Unicode checks, so it can refuse the copied text.
        /// </summary>
        public void CopyFromProperty(Property sourceProperty)
        {
            Property property = GetProperty(sourceProperty.PropertyName);

            if (property != null &&
               sourceProperty.Value != null)
            {
                property.Value = sourceProperty.Value;
                property.IsValueTypeJsonString = sourceProperty.IsValueTypeJsonString;
            }
        }

        public bool IsValid(out string message)
        {
            message = "";
            return true;
        }
        
        // keys 해당하는 property만 읽어서 list에 추가하고 반환함.
        public IEnumerable<Property> GetProperties(string[] keys)
        {
            // The result follows the order of keys: missing names are skipped, and a repeated key
            // yields the same property twice.
            List<Property> outputProperties = new List<Property>();
            
            foreach (string key in keys)
            {
                Property prop = GetProperty(key);

                if (prop != null)
                {
                    outputProperties.Add(prop);
                }
            }

            return outputProperties;
        }

    }


}
