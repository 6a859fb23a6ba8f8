using System.Drawing;
using FirstKeysCore.GapFinder;

namespace FirstKeysCore.TextLists
{
    /// <summary>
    /// Contains types of graphical text
    /// </summary>
    public enum GraphicsLevel { None, Symbol, File };

    /// <summary>
    /// Contains all the information about one item you put in:
    /// text, Image and bool[] with each letter's gap Information
    /// </summary>
    public interface ITextInfo
    {
        /// <summary>
        /// get/set the .Text part of this class
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// get/set the image associated with this line of text
        /// </summary>
        Image Picture { get; set; }

        /// <summary>
        /// This array tells which positions in Text are meant to be Gaps.
        /// </summary>
        bool[] IsGap { get; set; }
    }

   
    
} //namespace
