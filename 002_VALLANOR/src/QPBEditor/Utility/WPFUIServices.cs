/*
 * Window factory that knows no identifiers: CreateWindow throws for any identifier and user data.
 */
using System;

namespace QPBEditor.Utility
{
    sealed class WPFUIServices : VALLANOR.V4DriverCommonLib.View.IWindowFactory
    {
        public VALLANOR.V4DriverCommonLib.View.IWindow CreateWindow(string identifier, object userData = null)
        {
            throw new Exception("Window identifier not found");
        }
    }
}
