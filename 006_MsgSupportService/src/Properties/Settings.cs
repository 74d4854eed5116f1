using System.CodeDom.Compiler;
using System.Configuration;

namespace MsgSupportService.Properties
{
	[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
	public sealed class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = (Settings)SettingsBase.Synchronized(new Settings());

		public static Settings Default
		{
			get { return Settings.defaultInstance; }
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("MsgSupportService")]
		public string PipeName
		{
			get { return (string)this["PipeName"]; }
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("GAEvents.log")]
		public string GALogFile
		{
			get { return (string)this["GALogFile"]; }
		}
	}
}
