/*
 * Sends error messages to Unity's console through Debug.LogError.
 */
using UnityEngine;

namespace OFrameWork
{
    public class Log
    {
        public static void E(string message)
        {
            Debug.LogError(message);
        }
    }
}
