/*
 * Holds a model setting's display name together with one of three setting types.
 */
namespace QPBEditor.Views
{
    public class ModelSetting
    {
        public enum ModelSettingType
        {
            NONE,
            SELECT_ONCE,
            DISPLAY_ALWAYS,
        }
        
        public string DisplayName { get; set; }
        public ModelSettingType Type { get; set; }
    }
}
