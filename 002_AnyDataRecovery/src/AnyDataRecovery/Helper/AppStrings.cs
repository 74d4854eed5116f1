using CYSAREX.Language;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// Texts of the language file that code reads by name.
    /// </summary>
    public static class AppStrings
    {
        public static string FileSystem_RootDirectory => LanguageService.Instance.GetString(nameof(FileSystem_RootDirectory));
        public static string FileSystem_UsersDirectory => LanguageService.Instance.GetString(nameof(FileSystem_UsersDirectory));
        public static string FileSystem_ProgramFilesDirectory => LanguageService.Instance.GetString(nameof(FileSystem_ProgramFilesDirectory));
        public static string FileSystem_WindowsDirectory => LanguageService.Instance.GetString(nameof(FileSystem_WindowsDirectory));
        public static string FileSystem_UserDirectory => LanguageService.Instance.GetString(nameof(FileSystem_UserDirectory));
    }
}
