// Stand-in for the maker's TS.Common trademark table: the names the project calls, each standing for itself.
namespace TS.Common
{
    public static class Trademark
    {
        public const string GarviTix_WIN = nameof(GarviTix_WIN);
        public const string GarroLix_WIN = nameof(GarroLix_WIN);
        public const string TordaDor_WIN = nameof(TordaDor_WIN);
        public const string Syromex_WIN = nameof(Syromex_WIN);
        public const string Syromexalliance_WIN = nameof(Syromexalliance_WIN);
        public const string PeldabexAnyDataRecovery = nameof(PeldabexAnyDataRecovery);
        public const string Peldabex_WIN = nameof(Peldabex_WIN);
        public const string ObvitraUndelete = nameof(ObvitraUndelete);
        public const string GaltaVia = nameof(GaltaVia);
        public const string DaldetraAnyDataRecovery = nameof(DaldetraAnyDataRecovery);
        public const string Lorbelio = nameof(Lorbelio);
        public const string IxraLioAnyDataRecovery = nameof(IxraLioAnyDataRecovery);
    }
}
