/*
 * Reads the Description attribute text of an enum value through reflection, and returns null when
 * the value has no member name or the member has no such attribute.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace MetroSnake
{
    public static class Extensions
    {
        public static string GetDescription(this Enum value)
        {
            Type type = value.GetType();
            // Enum.GetName returns null for a value that matches no member, such as an integer
            // cast to the enum, so the lookup stops here.
            string name = Enum.GetName(type, value);
            if (name != null)
            {
                FieldInfo field = type.GetField(name);
                if (field != null)
                {

                    DescriptionAttribute attr =
                           Attribute.GetCustomAttribute(field,
                             typeof(DescriptionAttribute)) as DescriptionAttribute;
                    if (attr != null)
                    {
                        return attr.Description;
                    }
                }
            }
            return null;
        }
    }
}
