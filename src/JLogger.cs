/*
 * Writes messages to the Unity console, optionally wrapped in a rich-text colour tag.
 */
namespace Zensator
{
    using UnityEngine;

    public static class JLogger
    {
        public static void Write(string message)
        {
            Debug.Log(message);
        }

        public static void ColorWrite(eLogColor color, string format, params object[] args)
        {
            // With no args the format is logged as is, so braces need no escaping. BLUE gives
            // <color=blue>.
            Debug.Log($"<color={color.ToString().ToLower()}>{(args.Length > 0 ? string.Format(format, args) : format)}</color>");
        }
    }
}
