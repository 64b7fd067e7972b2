using System;

namespace Utility.ControlLib
{
    #region Enums
    /// <summary>
    /// Unnumbered, so NO_ERROR is 0 and inserting a member shifts every later value.
    /// </summary>
    public enum Error
    {
        // No error
        NO_ERROR,

        // Input setting error
        INPUT_SETTING_ERROR,

        // Input covered error
        INPUT_COVERED_ERROR,

        // Finishing device error
        FINISHING_DEVICE_ERROR,

        // Holepunch device error
        HOLEPUNCH_DEVICE_ERROR,

        // Stapler device error
        STAPLER_DEVICE_ERROR,

        // Presserror error
        PRESSERROR_DEVICE_ERROR,

        // Poststaple device error
        POSTSTAPLER_DEVICE_ERROR,

        // Cutter device error
        CUTTER_DEVICE_ERROR,

        // Chipmunk device error
        CHIPMUNK_DEVICE_ERROR,

    }

    /// <summary>
    /// Order sets the values: not installed 0, installed 1, undefined 2, so a zero-initialized
    /// field reads as not installed.
    /// </summary>
    public enum OptionAccess
    {
        OPTION_NOT_INSTALLED,
        OPTION_INSTALLED,
        OPTION_UNDEFINED
    }

    /// <summary>
    /// NO_BLOCKED is 0, the default for an unset field.
    /// </summary>
    public enum BlockedPin
    {
        // none
        NO_BLOCKED,
        // Left
        LEFT_BLOCKED,
        // Top
        TOP_BLOCKED,
        // Right
        RIGHT_BLOCKED,
        // Bottom
        BOTTOM_BLOCKED
    }

    /// <summary>
    /// Staple orientation
    /// </summary>
    public enum Orientation
    {
        // enum -1 represents no orientation
        NO_ORIENTATION = -1,
        // enum 0 represents left orientation
        LEFT = 0,
        // enum 1 represents bottom orientation
        BOTTOM = 1,
        // enum 2 represents right orientation
        RIGHT = 2,
        // enum 3 represents top orientation
        TOP = 3,
    }

    /// <summary>
    /// Punch Orientation
    /// </summary>
    public enum PunchOrientation
    {
        // No punch orientation
        NO_ORIENTATION = -1,
        // left orientation
        LEFT = 0,
        // top orientation
        TOP = 1,
        // right orientation
        RIGHT = 2,
        // bottom orientation
        BOTTOM = 3,
    }

    /// <summary>
    /// RawUISelectionType
    /// </summary>
    public enum RawUISelectionType
    {
        // Selection Type Selected no ActivePropState
        RawUISelectionTypeSelectedNoActivePropState = -3,
        // Selection Type Selected
        RawUiselectionTypeSelected = -2,
        //  Selection Type Deselected
        RawUiselectionTypeDeselected = -1,
        // unknown RawUI selection type
        RawUISELECTIONTYPE_UNKNOWN = 0,
        // RawUISELECTIONTYPE_NORMAL
        RawUISELECTIONTYPE_NORMAL,
    }

    /// <summary>
    /// Numbering differs from Orientation and PunchOrientation: here TOP is 0 and LEFT is 2.
    /// </summary>
    public enum PostInsertion
    {
        TOP,
        BOTTOM,
        LEFT,
        RIGHT,

    }

    #endregion
}
