/*
 * Configures the base ThumbConverter for the scan preview pane from application settings. It uses
 * the preview thumbnail size and the HightValue cache level, and turns HeavyLoadTip off unless
 * UsingJxccsLib is on and ThumbSize is above 128.
 */
using DataRecoveryParser;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;
using Svg;
using System.Drawing.Imaging;
using System.Windows;
using TaoTie;

namespace AnyDataRecovery.Converters
{
    /// <summary>
    /// 缩略图转换器 - 预览针对此转换器
    /// </summary>
    public class ThumbPreviewConverter : ThumbConverter
    {
        public ThumbPreviewConverter()
        {
            ThumbSize = ApplicationHelper.Instance.AppDefaultSetting.ScanPreviewThumpSize;
            ThumbCacheLevel = ThumbCacheLevel.HightValue;
            if (ApplicationHelper.Instance.ThumbSize <= 128)
            {
                HeavyLoadTip = false;
            }

            OnlyComplex = ApplicationHelper.Instance.AppDefaultSetting.OnlyConvertComplexThumb;
            // With UsingJxccsLib the lead type is JXShuchi; otherwise isRunLow is the inverse of
            // WaitCompleteRun.
            if (ApplicationHelper.Instance.CommConfigModel.RecoveredConfig.UsingJxccsLib)
            {
                ThumbLeadType = ThumbLeadType.JXShuchi;
            }
            else
            {
                isRunLow = !ApplicationHelper.Instance.CommConfigModel.ScanConfig.WaitCompleteRun;
                HeavyLoadTip = false;
            }
        }
    }
}
