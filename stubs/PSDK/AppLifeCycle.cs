// Stand-in for the PSDK ads/analytics SDK (TabTale.Plugins.PSDK): the app life cycle manager, which keeps its settings.
namespace TabTale.Plugins.PSDK
{
    /// <summary>
    /// The stand-in only ever sees the cold start, so the resume state is a restart of the app.
    /// </summary>
    public class PsdkAppLifeCycleManager
    {
        public int[] ConfigParams { get; private set; }

        public void SetConfigParams(int newSessionSeconds, int restartSeconds, int third)
        {
            ConfigParams = new[] { newSessionSeconds, restartSeconds, third };
        }

        public AppLifeCycleResumeState OnResume()
        {
            return AppLifeCycleResumeState.ALCRS_RESTART_APP;
        }
    }
}
