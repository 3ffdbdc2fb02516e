namespace Zensator
{
    using UnityEngine;

    public static class JLogger
    {
        public static void Write(string format, params object[] args)
        {
            Debug.Log(args.Length > 0 ? string.Format(format, args) : format);
        }

        public static void ColorWrite(eLogColor color, string format, params object[] args)
        {
            Debug.Log($"<color={color.ToString().ToLower()}>{(args.Length > 0 ? string.Format(format, args) : format)}</color>");
        }
    }
}
