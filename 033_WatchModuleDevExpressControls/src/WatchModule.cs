/*
 * Exported through MEF as IWatchModule; each CreateNewWatch call returns an independent Watch with
 * its own rows and loop.
 */
using System.ComponentModel.Composition;
using WatchCommonAccessLibrary;

namespace WatchModule.DevExpressControls
{
    [Export(typeof (IWatchModule))]
    public class WatchModule : IWatchModule
    {
        public IWatch CreateNewWatch()
        {
            return new Watch();
        }
    }
}
