using System;
using System.ComponentModel;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;

namespace VALLANOR.V4DriverCommonLib.ViewModel
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged for the bindings.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public, because owners raise it for the view models they hold.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Tells whether the current user is an administrator of this machine. With elevatedOnly
        /// false, membership of the Administrators group is enough, even when UAC runs the process
        /// with the filtered token (the group is then a deny-only one); with true the process must
        /// run elevated.
        /// </summary>
        public static bool IsAdministrator(bool elevatedOnly)
        {
            try
            {
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                if (new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator))
                {
                    return true;
                }
                if (elevatedOnly)
                {
                    return false;
                }
                string administrators = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null).Value;
                return identity.Claims.Any(c => c.Type == ClaimTypes.DenyOnlySid && c.Value == administrators);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
