/*
 * Declares an object kept in a folder: name, folder name and extension, copying from another such
 * object, XML reading and writing, and activity and text-list setters.
 */
namespace FirstKeysCore.FolderManager
{
    public interface IFolderObject
    {
        string Name { get; set; }
        string FolderName { get; set; }
        string Extension { get; }
        void CopyProperties(IFolderObject oldItem);
        void ReadXmlFile(string filename);
        void WriteXmlFile(string filename);

        void SetActivityName(string activityName);
        void SetTextListName(string textListName, string textListFolder);
       
    }
    
} //namespace
