/*
 * Holds fixed paths under the Data folder beside the running process, built once at type load.
 */
using BraraTia.Utils;

namespace BraraTia.zkCRM
{
    public class AppStrings
    {
        public static string DataPath = FileHelper.CurrentProcessDirectory + @"Data\";
        public static string DefaultPhoto = FileHelper.CurrentProcessDirectory + @"Data\DefaultPhoto.png";

    }
}
