/*
 * Declares one process-wide static flag and a two-member message enum.
 */
namespace SimpleVideoCompress
{
    public class SettingsHelper
    {
        public SettingsHelper()
        {
        }
        /// <summary>
        /// Static, so all instances share one value, which stays false until assigned.
        /// </summary>
        public static bool RenMove = false;
    }
    public enum DisplayMessageType1
    {
        License_Expired = 0,
        License_N_Days_Remaining = 1
    }
}
