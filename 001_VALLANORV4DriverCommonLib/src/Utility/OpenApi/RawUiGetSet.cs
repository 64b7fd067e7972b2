/*
 * Declares the marshalled layouts for static selection, search string and numeric controls, which
 * the Control record embeds by value. A static selection wraps a fixed 256-entry list of paired
 * send and display strings, and Item.GetCount reports that list's length.
 */
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Util.KW;
using VALLANOR.V4DriverCommonLib.Utility.OpenApi;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Utility.ControlLib;
namespace VALLANOR.V4DriverCommonLib.Utility.OpenApi
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct StaticSelectionControl
    {
        public Item item;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct Item
        {
            public ListContainer list;

            /// <summary>
            /// Count of the items
            /// </summary>
            public int GetCount() 
            { 
                // Reports the allocated array length, not how many entries hold data: after
                // unmarshalling it is 256 even when fewer items are filled, and 0 only when the
                // array was never set.
                return this.list.array != null ? this.list.array.Length : 0;
            }
        }

        /// <summary>
        /// Representation of the static items
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct ListContainer
        {   
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256, ArraySubType = UnmanagedType.Struct)]
            public List[] array;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct List
        {
            /// <summary>
            /// Both strings are inline ANSI buffers sized by constants, so each holds one character
            /// fewer than its constant and longer values are truncated.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)Constants.ID_MAX)]
            public string StringToSend;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)Constants.LIST_STRING_MAX)]
            public string LocalizedDisplayToShow;
        }

    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct SearchStringControl
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)Constants.LOGIN_NAME_MAX)]
        public string value;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)Constants.LOGIN_NAME_MAX)]
        public string list;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct NumericControl
    {
        public Value value;
       
        public float stepValue;
        
        public Dimension range;
        
    }
      
}
