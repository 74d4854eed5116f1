/*
 * Settings model grouping a common product name with the updater's theme colour and button shape
 * under one root object.
 */
namespace UpdateShared.Model
{
    public class TSConfigSetting
    {
        public Commons Common { get; set; }
        public UpdaterSettings UpdaterSetting { get; set; }
    }

    public class Commons
    {
        public string product_name { get; set; }
    }

    public class UpdaterSettings
    {
        public string ThemeColor { get; set; }
        public string ButtonShape { get; set; }
    }
}
