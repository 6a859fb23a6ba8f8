/*
 * Declares a text list as a folder object holding text items and a language info string.
 */
using System.Collections.Generic;
using FirstKeysCore.FolderManager;

namespace FirstKeysCore.TextLists
{
    public interface ITextList : IFolderObject
    {
        List<ITextInfo> Items { get; }
        string LanguageInfo { get; set; }
    }
} //namespace
