namespace FirstKeysCore
{
    public static class HelperMethods
    {
        /// <summary>
        /// Tests whether a character is a letter
        /// </summary>
        /// <param name="character">
        /// Character to be tested
        /// </param>
        /// <returns>
        /// true is letter, false if not
        /// </returns>
        public static bool IsValidGap(char character)
        {
            if (char.IsLetter(character))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only if all characters are letters; an empty string counts as valid.
        /// </summary>
        public static bool IsValidGap(string characters)
        {
            var isValidGap = true;
            for (var i = 0; i < characters.Length; i++)
            {
                if (!char.IsLetter(characters[i]))
                {
                    isValidGap = false;
                }
            }
            return isValidGap;
        }
    }
}
