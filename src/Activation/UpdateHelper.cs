using System.ComponentModel;

namespace Activation
{
    internal static class UpdateHelper
    {
        /// <summary>
        /// The silent update check at start: it runs in the background and tells the user only of
        /// a new version.
        /// </summary>
        public static void InitializeCheckVersion()
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (sender, e) => e.Result = AppUtilities.CheckForUpdate();
            worker.RunWorkerCompleted += (sender, e) =>
            {
                SimpleVideoCompress.CheckVersionResult result = e.Result as SimpleVideoCompress.CheckVersionResult;
                if (e.Error == null && result.NewVersionReleased)
                    AppUtilities.ShowMessage(result.OutputMessage);
            };
            worker.RunWorkerAsync();
        }
    }
}

namespace SimpleVideoCompress
{
    /// <summary>
    /// The answer of AppUtilities.CheckForUpdate.
    /// </summary>
    public class CheckVersionResult
    {
        public string OutputMessage = "";
        public bool NewVersionReleased = false;
    }
}
