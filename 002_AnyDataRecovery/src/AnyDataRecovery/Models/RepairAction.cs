using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace AnyDataRecovery.Models
{
    /// <summary>
    /// What a repair preview window shows and works on: the files one repair gave, the picture shown, the window
    /// itself, and the advanced repair its page runs.
    /// </summary>
    public class RepairAction
    {
        public HandleStuffStatus HandleStuffStatus { get; set; }

        public ImageSource SingleImage { get; set; }

        public Window Win { get; set; }

        /// <summary>Repairs the file again with a sample from the same device.</summary>
        public Action<PreviewRepairFile> AdvancedRepair { get; set; }
    }

    /// <summary>
    /// The files one repair gave.
    /// </summary>
    public class HandleStuffStatus
    {
        public List<PreviewRepairFile> RepairFiles { get; set; }
    }
}
