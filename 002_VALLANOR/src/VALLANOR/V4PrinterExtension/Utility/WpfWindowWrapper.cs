using VALLANOR.V4DriverCommonLib.View;
using VALLANOR.V4PrinterExtension.Views;
using System;
using System.Linq;
using System.Windows;

namespace VALLANOR.V4PrinterExtension.Utility
{
  class WPFWindowWrapper : IWindow
  {
    private ViewModelCancellableWindow _window = null;
    public WPFWindowWrapper(ViewModelCancellableWindow window)
    {
      _window = window;
    }

    public void ShowDialog()
    {
      // Makes the active window the owner. SingleOrDefault throws if more than one window reports
      // itself active.
      _window.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive); ;

      // With no active window it falls back to the application's main window, and with neither it
      // centres on the screen.
      if (_window.Owner == null)
      {
        _window.Owner = Application.Current.MainWindow;
        if (_window.Owner == null)
        {
          _window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
        else
        {
          _window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
      }
      else
      {
        _window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      }
      _window.ShowDialog();
    }

    public void Show()
    {
      try
      {
        // Print preference windows never get an owner here, so they are centred on the screen.
        if (!(_window is PrintPreferenceWindow))
        {
        // don't set the owner if it is a printpreferencewindow
        // it might possibly be a bug in .net 4.0x
        // the first call to get owner will return the driver extension dialog
        // event that was already closed. However, the 2nd time of calling it, the owner
        // is actually printing preferences which might happened dealy in time
          _window.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive); 
        }

        if (_window.Owner == null)
        {
          _window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
        else
        {
          _window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
      }
      catch (Exception)
      {
        // Any failure while finding the owner still shows the window, centred on the screen.
        _window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      }

      _window.Activated += _window_Activated;

      _window.Show();
    }

    void _window_Activated(object sender, System.EventArgs e)
    {
      // Setting Topmost on and then off brings the window to the front without keeping it always
      // on top.
      _window.Topmost = true;  // important
      _window.Topmost = false; // important
      // The handler removes itself, so this happens only on the first activation.
      _window.Activated -= _window_Activated; // safe
    }


    public void Close()
    {
      _window.Close();
    }

    public void ReActivate()
    {
    }

    public object DataContext
    {
      get
      {
        return _window.DataContext;
      }
      set
      {
        _window.DataContext = value;
      }
    }

    public object Handle
    {
      get
      {
        return _window;
      }
    }
  }
}
