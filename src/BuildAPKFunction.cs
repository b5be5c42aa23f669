/*
 * Static helpers that recursively empty a directory tree and copy one tree into another.
 * DeleteFolder removes everything under dir but leaves dir itself in place. CopyDirectory creates
 * the destination and mirrors files and subfolders into it. File.Copy runs without overwrite, so a
 * file that already exists at the target makes it throw.
 */
using UnityEngine;
using System.IO;


//delete file with filePath and it's folder
public class BuildAPKFunction
{
    //删除文件夹 dir --which existing file
    public static void DeleteFolder(string dir)
    {
        foreach (string d in Directory.GetFileSystemEntries(dir))
        {
            if (File.Exists(d))
            {
                FileInfo fi = new FileInfo(d);
                // Attributes.ToString() spells out flag names such as "ReadOnly, Archive", so the
                // substring test finds the read-only flag. All flags are then reset to Normal
                // before the delete.
                if (fi.Attributes.ToString().IndexOf("ReadOnly") != -1)
                    fi.Attributes = FileAttributes.Normal;

                File.Delete(d);//直接删除其中的文件	
            }
            else
            {
                DirectoryInfo d1 = new DirectoryInfo(d);
                // Directory.Delete without the recursive flag throws on a non-empty folder, so the
                // folder's contents are removed first.
                if (d1.GetFileSystemInfos().Length != 0)
                {
                    DeleteFolder(d1.FullName);////递归删除子文件夹
                }
                Directory.Delete(d);
            }
        }
    }

    /// <summary>
    /// 复制文件夹
    /// </summary>
    /// <param name="sourcePath">复制的目录</param>
    /// <param name="destinationPath">
    /// 粘贴的目的的目录
    /// </param>
    public static void CopyDirectory(string sourcePath, string destinationPath)
    {
        DirectoryInfo info = new DirectoryInfo(sourcePath);
        Directory.CreateDirectory(destinationPath);
        foreach (FileSystemInfo fsi in info.GetFileSystemInfos())
        {
            string destName = Path.Combine(destinationPath, fsi.Name);
            if (fsi is System.IO.FileInfo)
            {
                File.Copy(fsi.FullName, destName);
            }
            else
            {
                Directory.CreateDirectory(destName);
                CopyDirectory(fsi.FullName, destName);
            }
        }
    }
}
