/*
 * Keys for translated text: a start message, a typing warning, and each star's name and message.
 */
namespace FirstKeysCore.TextListLanguageInfo
{
    public enum Translations
    {
        SpeakAtStartMessage,
        TypingWarning,
        StarBlackName,
        StarBronzeName,
        StarSilverName,
        StarGoldName,
        StarBlackMessage,
        StarBronzeMessage,
        StarSilverMessage,
        StarGoldMessage
    }
}
