namespace Zensator
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Rows of a sheet to skip, by their index in the sheet.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public int[] Ignore { get; }

        public TableAttribute(params int[] ignore)
        {
            Ignore = ignore;
        }
    }

    /// <summary>
    /// The sheet column a field is read from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ColumnAttribute : Attribute
    {
        public int Column { get; }

        public ColumnAttribute(int column)
        {
            Column = column;
        }
    }

    /// <summary>
    /// One row of a data sheet.
    /// </summary>
    [Serializable]
    public class JDataInfo
    {
        /// <summary>
        /// False for a blank row: no column field holds a value.
        /// </summary>
        public virtual bool IsValid
        {
            get
            {
                return JReflection.FindAllFields(this)
                    .Where(f => f.GetCustomAttribute<ColumnAttribute>() != null)
                    .Any(f => hasValue(f.GetValue(this)));
            }
        }

        static bool hasValue(object value)
        {
            switch (value)
            {
            case null: return false;
            case string s: return s.Length > 0;
            case ICollection c: return c.Count > 0;
            default: return !value.Equals(Activator.CreateInstance(value.GetType()));
            }
        }

        /// <summary>
        /// Converts a cell's text to the field type: int, float, string, bool, enums, and comma-separated
        /// arrays of those. A blank cell gives null, which leaves the field as it is.
        /// </summary>
        public virtual object AutoConvert(Type type, string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;

            if (type.IsArray)
            {
                string[] items = text.Split(',');
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++)
                    array.SetValue(AutoConvert(type.GetElementType(), items[i].Trim()), i);
                return array;
            }
            if (type == typeof(string))
                return text;
            if (type == typeof(int))
                return int.Parse(text, CultureInfo.InvariantCulture);
            if (type == typeof(float))
                return float.Parse(text, CultureInfo.InvariantCulture);
            if (type == typeof(bool))
                return bool.Parse(text);
            if (type.IsEnum)
                return Enum.Parse(type, text, true);

            throw new NotSupportedException($"[JDataInfo] AutoConvert - {type.Name}");
        }

        public virtual void OnDeserialized()
        {
        }
    }

    [Serializable]
    public class JNetData
    {
    }
}
