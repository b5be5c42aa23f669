/*
 * Static helpers that read, write, delete and list files under Unity, logging exceptions through
 * Debug.Log instead of throwing them. Failed reads return null bytes or an empty string, so
 * callers check the result rather than catch. reName copies through readBytes and then removes the
 * source with deleteFile. deleteDirectory deletes each file in the list that directoryList builds
 * with the recursive getChildFolder. getMobileFilePath derives a writable folder for each platform
 * and creates it before returning it.
 */
using UnityEngine;
using System.Collections;
using System.IO;

namespace VelteLix
{
	public class FileUtils
    {
		public FileUtils ()
		{
		}
		public static void writeUTF8(string path, string xml)
		{
			// The text passes through BytesUtil's char-to-bytes and bytes-to-char conversions
			// before File.WriteAllText, and exceptions here are not caught.
			File.WriteAllText(path, BytesUtil.bytesToChar(BytesUtil.charToBytes(xml)));
		}
		
		public static byte[] readBytes(string path)
		{
			// This stays null when the read throws, which is how reName detects a failed read.
			byte[] bytes = null;
			try{
			bytes = File.ReadAllBytes(path);
			}catch(System.Exception e){
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
			return bytes;
		}
		public static void writeBytes(string path, byte[] data)
		{
			try{
			File.WriteAllBytes(path, data);
			}catch(System.Exception e){
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
		}
		
		
		public static string readUTF8(string path)
		{
			byte[] bytes = null;
			string str = string.Empty;
			try{
				bytes = File.ReadAllBytes(path);
				str = BytesUtil.bytesToChar(bytes);
			}catch{
				str = string.Empty;
			}
			return str;
		}

		public static void deleteFile(string path)
		{
			try{
				File.Delete(path);
			}catch(System.Exception e){
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
		}
		
		public static void reName(string srcPath, string destPath)
		{
			byte[] data = null;
			try{
				// Errors are caught and logged. A failed read or write leaves the source file in
				// place; it is deleted only after the destination has been written.
				data = readBytes(srcPath);
				if (data == null)
					return;
				File.WriteAllBytes(destPath, data);
				// When source and destination are the same path, deleting would remove the file
				// just written, so the delete is skipped.
				if (srcPath != destPath)
					deleteFile(srcPath);
			}catch(System.Exception e){
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
			
			
		}
		
		public static string getMobileFilePath()
		{
			string path = string.Empty;
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				// This drops the last five characters of dataPath and then everything from the
				// last '/', and appends /Documents; e.g. /x/App.app/Data gives /x/App.app, then
				// /x, then /x/Documents.
				path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
				path = path.Substring(0, path.LastIndexOf('/'));
				path += "/Documents";
			} else if (Application.platform == RuntimePlatform.Android) {
				string tmpPath = Application.dataPath;
				// For example, /data/app/pkg-1.apk becomes /data/app/pkg-1/files/, and removing
				// app/ then gives /data/pkg-1/files/.
				path = tmpPath.Replace(".apk", "/files/");
				path = path.Replace("app/", string.Empty);
			} else {
				path = Application.dataPath + "/Documents";
			}
			
			Debug.Log("path:" + path);
			// The folder is created before it is returned, so callers can write into it at once;
			// createDirectory logs a failure rather than throwing it.
			createDirectory(path);
			
			return path;
		}

		/// <summary>
		/// Creates the directory.
		/// </summary>
		/// <param name='path'>
		/// Path.
		/// </param>
		public static void createDirectory(string path)
		{
			try{
				if(!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}
			}catch(System.Exception e){
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
		}
		
		/// <summary>
		/// Deletes the files of the directory.
		/// </summary>
		/// <param name='path'>
		/// Path.
		/// </param>
		public static void deleteDirectory(string path)
		{
            string temp = string.Empty;
			try{
				ArrayList files = directoryList(path);
				for (int i = 0; i < files.Count; i++) 
                {
					temp = (string)files[i];
					if (temp.IndexOf(".svn") >= 0)
						continue;
					// Only files are deleted; the folders themselves remain.
					deleteFile(temp);
				}
			}catch(System.Exception e){
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
		}

		/// <summary>
		/// Directories the list.
		/// </summary>
		/// <returns>
		/// The list.
		/// </returns>
		/// <param name='path'>
		/// Path.
		/// </param>
		public static ArrayList directoryList(string path){
			ArrayList list = new ArrayList();
			try{
				// A missing folder gives an empty list, not an error.
				if(!Directory.Exists(path))
					return list;
				getChildFolder(list, path);
			}catch(System.Exception e){
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
			return list;
		}

		/// <summary>
		/// Gets the child folder.
		/// </summary>
		/// <param name='list'>
		/// List.
		/// </param>
		/// <param name='path'>
		/// Path.
		/// </param>
		private static void getChildFolder(ArrayList list, string path){
			string[] child = Directory.GetDirectories(path);
			string newstr = string.Empty;
            for (int i = 0; i < child.Length; i++) {
				// Subfolders are recursed before this folder's files are added, so deeper files
				// come first in the list.
				getChildFolder(list, child[i]);
			}
			
			string[] files = Directory.GetFiles(path);
			for (int i = 0; i < files.Length; i++) {
				newstr = files[i].Replace("\\", "/");
				newstr = newstr.Replace("//", "/");
				
				// The test matches the substring anywhere in the path, so every file under a
				// folder whose name contains .svn is also skipped.
				if (newstr.IndexOf(".svn") >= 0 || newstr.IndexOf(".meta") >= 0)
					continue;
				list.Add(newstr);
			}
		}
	}
}
