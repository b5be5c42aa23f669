// Stands in for UnityEngine.Debug: log lines go to the console and to Debug.lines for the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        // Stand-in only: every line logged, for the host to print (it clears the list itself),
        // and whether each line is also written to the console.
        public static readonly List<string> lines = new List<string>();
        public static bool toConsole = true;

        static void Write(string line)
        {
            lock (lines)
            {
                lines.Add(line);
            }
            if (toConsole)
            {
                Console.WriteLine(line);
            }
        }

        static string Text(object message)
        {
            Object unityObject = message as Object;
            if ((object)unityObject != null && unityObject == null)
            {
                return "null";
            }
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            Write(Text(message));
        }

        /// <summary>
        /// The context is ignored, unlike Unity, where it links the message to that object in the
        /// editor.
        /// </summary>
        public static void Log(object message, Object context)
        {
            Write(Text(message));
        }

        public static void LogWarning(object message)
        {
            Write("Warning: " + Text(message));
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            Write("Error: " + Text(message));
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogException(Exception exception)
        {
            Write("Exception: " + exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        /// <summary>
        /// These Draw calls draw nothing; Unity shows such lines in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }
    }
}
