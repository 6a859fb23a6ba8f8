using System;
using FirstKeysCore.FolderManager;
using FirstKeysCore.FolderList;

namespace FirstKeysCore
{
    public static class FKCManager
    {
        // DLL Creator will need to set this value
        public static IFolderList FolderList { get; set; }

        // Uses the FolderList Interface to construct the FirstKeysCore object
        public static IFirstKeysCore GetInstance()
        {
            // Every caller that needs the manager fails here until the host sets FolderList.
            if (FolderList == null)
                throw new Exception("FolderList must be set before you call FirstKeysCore");
            return FirstKeysCore.GetInstance(FKCManager.FolderList);
        }

    }
}
