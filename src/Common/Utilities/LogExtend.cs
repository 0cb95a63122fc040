/*
 * Declares an empty utility class in Common.Utilities with no members.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Common.Utilities
{
    public  class LogExtend {
    }
}
