namespace WebInstaller.Common
{
    /// <summary>
    /// Language of a localized resource (EULA, readme, safety hints, NLS files) in the web-installer manifest;
    /// the setup languages are English, German, French, Japanese and Simplified Chinese.
    /// </summary>
    public enum ELanguageId
    {
        en,
        de,
        fr,
        ja,
        zh_Hans
    }
}
