/*
 * Maps enum members to display text and back. The text comes from a DescriptionAttribute if one is
 * present. Otherwise it comes from an AppResources property named "EnumDiscription_" plus the
 * member name, found by reflection, and failing that from the member name itself.
 * GetValueFromDescription applies the same order in reverse over the enum's fields.
 */
using PMM2.WPF.LocalizationResources;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace PMM2.WPF.Classes.Helpers
{
    public static class EnumHelper
    {
        private static Type AppResourcesType = typeof(AppResources);


        public static String GetTranslation(String lastOfKey)
        {
            String result = null;
            String key = "EnumDiscription_" + lastOfKey;

            // Every public property is scanned on each call; for a member named Red the key sought
            // is "EnumDiscription_Red".
            PropertyInfo[] properties = AppResourcesType.GetProperties();
            foreach (PropertyInfo property in properties)
            {
                if (property.Name == key)
                {
                    // The PropertyInfo itself is passed as the target, which is ignored only for
                    // static properties. The method returns null when no property matches or when
                    // its value is null.
                    Object value = property.GetValue(property, null);
                    if (value != null)
                    {
                        result = value.ToString();
                        break;
                    }
                }
            }
            return result;
        }

        public static String GetDescription(this Enum value)
        {
            // Requires a single defined member: a combined flags value or an undefined number has
            // no field of that name, so fi is null and the next line throws.
            FieldInfo fi = value.GetType().GetField(value.ToString());

            DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), true);

            if (attributes.Length > 0)
            {
                return attributes[0].Description;
            }
            else
            {
                String result = GetTranslation(fi.Name);
                if (String.IsNullOrEmpty(result))
                    result = value.ToString();
                return result;
            }
        }

        public static String GetDescription(String enumName, Type enumType)
        {
            FieldInfo fi = enumType.GetField(enumName);

            DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), true);

            if (attributes.Length > 0)
            {
                return attributes[0].Description;
            }
            else
            {
                String result = GetTranslation(fi.Name);
                if (String.IsNullOrEmpty(result))
                    result = enumName;
                return result;
            }
        }

        public static List<String> GetEnumDescriptions(Type enumType, Boolean includeBlanks = false)
        {
            List<String> result = new List<String>();

            String[] enumNames = Enum.GetNames(enumType);
            foreach (String str in enumNames)
            {
                String s = GetDescription(str, enumType);
                // GetDescription falls back to the name, so an entry is blank only when a
                // DescriptionAttribute holds an empty or null text; includeBlanks decides whether
                // that entry is kept.
                if (String.IsNullOrEmpty(s) && includeBlanks)
                    result.Add(s);
                else if (!String.IsNullOrEmpty(s))
                    result.Add(s);
            }

            return result;
        }

        public static T GetValueFromDescription<T>(this String desc) where T : Enum
        {
            var type = typeof(T);

            foreach (var field in type.GetFields())
            {
                // For each field the attribute text is tried first, then the translation. The raw
                // member name matches only when no translation exists, so a translated member
                // cannot be found by its name.
                if (Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) is DescriptionAttribute attribute
                    && attribute.Description.Equals(desc))
                    return (T)field.GetValue(null);

                String s = GetTranslation(field.Name);
                if (!String.IsNullOrEmpty(s))
                {
                    if (s.Equals(desc))
                        return (T)field.GetValue(null);
                }
                else if (field.Name.Equals(desc))
                    return (T)field.GetValue(null);
            }

            // No match returns default(T), the value 0, which need not be a defined member.
            return default(T);
        }

    }
}
