namespace UpdateCom.Helpers
{
    /// <summary>
    /// The numeric values are explicit, so code that stores or passes them as ints keeps working.
    /// Adding a language also needs cases in GetLangugeFlag, GetLanguageType and
    /// GetUpdaterLanguage, plus an embedded Lan XML file.
    /// </summary>
    public enum LanguageType
    {
        CNTaiWan = 0, //繁体
        Chinese = 1, //简体
        Korean = 2,
        Italian = 3,
        Arabic = 4,
        Portuguese = 5,
        Russian = 6,
        Japanese = 7,
        French = 8,
        Spanish = 9,
        German = 10,
        English = 11,
        Dutch = 12,
        Hindi = 13,
        Indonesian = 14,
        Thai = 15,
        Turkish = 16,
        Malay = 17,
        Swedish = 18,
        Czech = 19
    }    
}
