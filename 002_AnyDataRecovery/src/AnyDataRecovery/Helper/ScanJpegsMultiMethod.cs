/*
 * Plain data holder with a method number, file name, save-path prefix and extension.
 */
using System;
using System.Windows;

namespace AnyDataRecovery.Helper
{
    public class ScanJpegsMultiMethod
    {
        public Int32 Method { get; set; }

        public String Fname { get; set; }

        public String Save_path_prefix { get; set; }

        public String Ext { get; set; }
    }
}
