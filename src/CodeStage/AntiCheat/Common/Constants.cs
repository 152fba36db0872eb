/*
 * Declares an internal string constant used as a prefix for log messages.
 */
using UnityEngine;

namespace CodeStage.AntiCheat.Common
{
    internal class Constants
    {
        internal const string LOG_PREFIX = "[ACTk] ";

    }
}
