/*
 * COM-visible wrappers let form scripts reach the application. VbPicker shows a Picker dialog
 * built from a comma-separated list. VbTagValue and VbTable read and write tag values. FormObj
 * forwards variable access to the shared mg.ValueModel. None of them keeps data of its own beyond
 * the wrapped object, so each write goes straight to that object.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Windows;

namespace PelneRix
{
    [ComVisible(true)]
    public class VbPicker
    {
        /// <summary>
        /// The list is split on commas with no trimming, so "a, b" gives "a" and " b", and an empty
        /// string gives one empty item. The method returns -1 unless ShowDialog returns true, in
        /// which case it returns RetVal cast to int.
        /// </summary>
        public int Select(string list, int Width = 200)
        {
            int ret = -1;

            Picker picker = new Picker(new List<string>(list.Split(',')), Width);
            bool? retValue = picker.ShowDialog();
            if (retValue == true)
            {
                ret = (int)picker.RetVal;
            }
            return ret;
        }

        /// <summary>
        /// This works like Select but returns RetValStr. When the dialog is not confirmed it
        /// returns an empty string, so a cancel looks the same as an empty choice.
        /// </summary>
        public string SelectStr(string list, int Width = 200)
        {
            string ret = "";

            Picker picker = new Picker(new List<string>(list.Split(',')), Width);
            bool? retValue = picker.ShowDialog();
            if (retValue == true)
            {
                ret = picker.RetValStr;
            }
            return ret;
        }
    };

    [ComVisible(true)]
    public class VbTagValue
    {
        private TagValue _tagValue;

        public VbTagValue(TagValue tagValue)
        {
            _tagValue = tagValue;
        }

        /// <summary>
        /// Reads go through TagValue.Num, while writes store the number's current-culture text in
        /// Value, so the tag always holds a string.
        /// </summary>
        public double Num
        {
            get
            {
                return _tagValue.Num;
            }
            set
            {
                _tagValue.Value = value.ToString();
            }
        }

        public string Str
        {
            get
            {
                return _tagValue.Value;
            }
            set
            {
                _tagValue.Value = value;
            }
        }
    };

    /// <summary>
    /// Exposes Table reads and writes to form scripts by row index and tag.
    /// </summary>
    [ComVisible(true)]
    public class VbTable
    {
        private Table _table;

        public VbTable(Table table)
        {
            _table = table;
        }

        public double Get(int Ndx, string tag)
        {
            return _table.Get(Ndx, tag);
        }

        public string GetStr(int Ndx, string tag)
        {
            return _table.GetStr(Ndx, tag);
        }

        /// <summary>
        /// The value is formatted with the current culture and passed to the string overload, so it
        /// shares that overload's silent handling of a bad index or tag.
        /// </summary>
        public void Set(int Ndx, string tag, double value)
        {
            Set(Ndx, tag, value.ToString());
        }

        /// <summary>
        /// The row's field, and its control, get the value; as in Get, a bad index or a missing
        /// tag does nothing.
        /// </summary>
        public void Set(int Ndx, string tag, string value)
        {
            try
            {
                TagValueConverter.GetTagValue(tag, _table.TableRows[Ndx].TagValues).Value = value;
            }
            catch { }
        }
    }

    [ComVisible(true)]
    public class FormObj
    {
        public object GetVar(string Tag)
        {
            return mg.ValueModel.GetVar(Tag);
        }
        /// <summary>
        /// TryParse's result is ignored, so text that does not parse, including null, returns 0.
        /// For example, "abc" gives 0.
        /// </summary>
        public double GetdVar(string Tag)
        {
            string val = mg.ValueModel.GetVar(Tag);
            double Value = 0;
            double.TryParse(val, out Value);
            return Value;
        }
        /// <summary>
        /// Calling value.ToString() on a null value throws NullReferenceException before ValueModel
        /// is reached.
        /// </summary>
        public void SetVar(string Tag, object value)
        {
            mg.ValueModel.SetVar(Tag, value.ToString());
        }
        public void ReadAll()
        {
            mg.ValueModel.ReadAll();
        }
        public void ReadFields(string list)
        {
            mg.ValueModel.ReadFields(list);
        }
    };
}
