/*
 * Logs a message prefixed with the caller's runtime type name in brackets, or "[null]" when the
 * method is called on a null reference.
 */
using UnityEngine;

namespace ZallaVexFramework.Log
{
    public static class DebugerExtension
    {
        public static void Log(this object obj, string message)
        {
            Debug.Log("[" + (obj == null ? "null" : obj.GetType().Name) + "] " + message);
        }
    }
}
