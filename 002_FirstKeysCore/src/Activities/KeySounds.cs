/*
 * Lists key sound options: none, two spoken modes, correct sounds and wrong sounds.
 */
namespace FirstKeysCore.Activities
{
    public enum KeySounds
    {
        None,
        SpeakPhonetic,
        SpeakAlphabetic,
        CorrectSoundA,
        CorrectSoundB,
        WrongSoundA,
        WrongSoundB        
    }
}
