// TEMPORARY BRIDGE (issue 4's branch only): IServices.cs (ILocalizedStringLookup, IJSONParser,
// IServiceLocator) names EnhancedServerControl, whose file EnhancedServer.cs waits for issue 3. This
// empty class lets IServices.cs, ServiceLocator.cs and OverridableSettings.cs compile until then.
// Delete this file when EnhancedServer.cs leaves the left-out list.
namespace VALLANOR.V4DriverCommonLib.Util
{
    public class EnhancedServerControl
    {
    }
}
