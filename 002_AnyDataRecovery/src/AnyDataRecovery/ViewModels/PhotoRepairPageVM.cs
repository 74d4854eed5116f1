using AnyDataRecovery.Helper;

namespace AnyDataRecovery.ViewModels
{
    /// <summary>
    /// The photo repair page (JPEG photos; Office documents and PDFs go through the document repair).
    /// </summary>
    public class PhotoRepairPageVM : RepairVMBase
    {
        protected override string FileFilter => "Photos (*.jpg, *.jpeg)|*.jpg;*.jpeg|Documents (*.docx, *.xlsx, *.pptx, *.pdf)|*.docx;*.xlsx;*.pptx;*.pdf|All Files (*.*)|*.*";

        protected override void OnPageLoaded()
        {
            GaHelper.SendGA(GACategory.ImgRepair, GAction.ImgRepair_ImgRepairEnter);
        }
    }
}
