// Stand-in for DNN's file system (DotNetNuke.Services.FileSystem): the folders and files of the
// portal's home directory, their ids in the Folders and Files tables, their contents on disk.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using DotNetNuke.Data;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Users;

namespace DotNetNuke.Services.FileSystem
{
    public interface IFolderInfo
    {
        int FolderID { get; }
        string FolderPath { get; }
        string DisplayName { get; }
        bool HasChildren { get; }
    }

    public class FolderInfo : IFolderInfo
    {
        public int FolderID { get; set; }
        public int PortalID { get; set; }

        /// <summary>Relative to the home directory, ending in "/"; the root's is empty.</summary>
        public string FolderPath { get; set; }

        public string DisplayName
        {
            get { return FolderPath.TrimEnd('/').Split('/').Last(); }
        }

        public bool HasChildren
        {
            get { return FolderManager.Instance.GetFolders(this).Any(); }
        }
    }

    public interface IFileInfo
    {
        int FileId { get; }
        int FolderId { get; }
        string FileName { get; }
        string Extension { get; }
    }

    internal class FileInfo : IFileInfo
    {
        public int FileId { get; set; }
        public int FolderId { get; set; }
        public string FileName { get; set; }
        public string Extension { get; set; }
    }

    public class FolderManager
    {
        public static FolderManager Instance
        {
            get { return new FolderManager(); }
        }

        private static List<FolderInfo> Folders(string condition, object param)
        {
            return DataContext.Query<FolderInfo>("SELECT * FROM Folders WHERE " + condition + " ORDER BY FolderPath", param);
        }

        public IFolderInfo GetFolder(int portalId, string folderPath)
        {
            return Folders("PortalID = @portalId AND FolderPath = @folderPath", new { portalId, folderPath }).SingleOrDefault();
        }

        public IFolderInfo GetFolder(int folderId)
        {
            return Folders("FolderID = @folderId", new { folderId }).SingleOrDefault();
        }

        /// <summary>The folders directly below the given one.</summary>
        public IEnumerable<IFolderInfo> GetFolders(IFolderInfo parentFolder)
        {
            var parent = parentFolder.FolderPath;
            return Folders("FolderPath LIKE CONCAT(@parent, '_%')", new { parent })
                .Where(f => f.FolderPath.StartsWith(parent) && f.FolderPath.Substring(parent.Length).TrimEnd('/').IndexOf('/') < 0);
        }

        /// <summary>Only the administrator may write, into every folder of the portal.</summary>
        public IEnumerable<IFolderInfo> GetFolders(int portalId, string permissions, int userId)
        {
            return userId == UserInfo.AdministratorId ? Folders("PortalID = @portalId", new { portalId }) : new List<FolderInfo>();
        }

        public IEnumerable<IFileInfo> GetFiles(IFolderInfo folder)
        {
            return DataContext.Query<FileInfo>("SELECT * FROM Files WHERE FolderID = @FolderID ORDER BY FileName", new { folder.FolderID });
        }
    }

    public class FileManager
    {
        public static FileManager Instance
        {
            get { return new FileManager(); }
        }

        /// <summary>Writes the stream into the folder, replacing a file of that name, and records it.</summary>
        public IFileInfo AddFile(IFolderInfo folder, string fileName, Stream fileContent)
        {
            // No check of the extension against the host's list of allowed file types is made
            // here, whereas DNN refuses a file whose extension is not allowed.
            fileName = Path.GetFileName(fileName);
            var path = HttpContext.Current.Server.MapPath(PortalSettings.Current.HomeDirectory + folder.FolderPath + fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var file = File.Create(path))
            {
                fileContent.CopyTo(file);
            }
            var added = new FileInfo { FolderId = folder.FolderID, FileName = fileName, Extension = Path.GetExtension(fileName).TrimStart('.') };
            DataContext.Execute("DELETE FROM Files WHERE FolderID = @FolderId AND FileName = @FileName;"
                + " INSERT INTO Files (FolderID, FileName, Extension) VALUES (@FolderId, @FileName, @Extension)", added);
            return DataContext.Query<FileInfo>("SELECT * FROM Files WHERE FolderID = @FolderId AND FileName = @FileName", added).Single();
        }

        public string GetUrl(IFileInfo file)
        {
            return PortalSettings.Current.HomeDirectory + FolderManager.Instance.GetFolder(file.FolderId).FolderPath + file.FileName;
        }

        public IFileInfo GetFile(int fileID)
        {
            return DataContext.Query<FileInfo>("SELECT * FROM Files WHERE FileID = @fileID", new { fileID }).SingleOrDefault();
        }
    }
}
