using System;
using UnityEngine;

namespace Gravity
{
    /// <summary>
    /// Writes to the Unity log, each line headed by the name of the type that logs.
    /// </summary>
    public class UnityLogger : ILogger
    {
        private readonly string typeName;

        public UnityLogger(Type type)
        {
            typeName = type.Name;
        }

        public void Info(string message)
        {
            Debug.LogFormat("[{0}] {1}", typeName, message);
        }

        public void Error(string message)
        {
            Debug.LogErrorFormat("[{0}] {1}", typeName, message);
        }
    }
}
