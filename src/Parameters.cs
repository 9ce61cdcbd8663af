/*
 * Holds string key names for web configuration settings as constants in a nested class, so callers
 * share one spelling of each key.
 */
namespace Telririx.SmoothNooz
{
    public sealed class Parameters
    {
        public Parameters() { }

        public class WebConfig
        {
            public const string MaxPublicationsListedInClient = "MaxPublicationsListedInClient";
            public const string DeepZoomSourceVirtualFolder = "DeepZoomSourceVirtualFolder";

            public WebConfig() { }
        }
    }
}
