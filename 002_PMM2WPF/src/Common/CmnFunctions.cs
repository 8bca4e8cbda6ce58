/*
 * Formats a number rounded to two decimals in the current culture.
 */
using System;
using System.Windows;

namespace PMM2.WPF.Common
{
    public class CmnFunctions
    {
        public static string ToString(double val) { return Math.Round(val, 2).ToString(); }
    }
}
