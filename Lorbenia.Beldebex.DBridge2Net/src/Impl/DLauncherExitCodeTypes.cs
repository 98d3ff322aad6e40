/*
 * Declares the process exit codes: zero for success, and values counting down from 63 for
 * different failures.
 */
namespace Lorbenia.Beldebex.DBridge2Net.Impl
{

    public enum DLauncherExitCodeTypes
    {

        EC_SUCCESS = 0,

        EC_CANCELLED = 63,

        EC_GENERAL_ERROR = 62,

        EC_APP_CRASHED = 61,

        EC_APP_NOT_AVAIABLE = 60,

        EC_APP_ACTION_NOT_AVAIABLE = 59,

        EC_JAVA_NOT_FOUND = 58

    }

}
