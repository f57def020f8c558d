/*
 * Static helpers that read, write, list and delete character data and images under the app's
 * persistent data folder. Every method except DeleteFileByFullPath first creates any missing
 * folders. Character .data and .png files share the Saved folder, while screenshots go to a
 * temporary image folder and are then passed to the device gallery.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace BlankFramework
{
	public class FileManager	
	{

		public FileManager ()
		{

		}
		
		public static string ContentDirectory 
		{
			get
			{
				return System.IO.Path.Combine(Application.persistentDataPath, "cytera/");
			}
		}

		public static string CharacterSaveDirectory
		{
			get
			{	
				return System.IO.Path.Combine(ContentDirectory, "Saved/");
			}
		}

		public static string TemporaryImageSaveDirectory
		{
			get
			{
				return System.IO.Path.Combine(ContentDirectory, "TemporaryImages/");
			}
		}

		public static void EnsureDirectoriesExist()
		{	
			// Each folder is created separately if missing, so a partly deleted tree is rebuilt on
			// the next call.
			if (!Directory.Exists(ContentDirectory))
			{
				Directory.CreateDirectory(ContentDirectory);
			}

			if (!Directory.Exists(CharacterSaveDirectory))
			{
				Directory.CreateDirectory (CharacterSaveDirectory);
			}
			
			if (!Directory.Exists(TemporaryImageSaveDirectory))
			{
				Directory.CreateDirectory (TemporaryImageSaveDirectory);
			}
		}

		public static void SaveContentsToFile(string contents, string filename)
		{
            EnsureDirectoriesExist();
			string fileSavePath = System.IO.Path.Combine(CharacterSaveDirectory, filename);
			System.IO.File.WriteAllText(fileSavePath, contents);
		}


		/// <summary>
		/// Saves any local textures to File. 
		/// </summary>
		public static string SaveImageToFile(Texture2D texture)
		{
			EnsureDirectoriesExist();
			// The texture is encoded first and then destroyed, so the caller must not use it after
			// this call.
			byte[] contents = texture.EncodeToPNG();
			// Destroy texture.
			UnityEngine.Object.Destroy(texture);

			// The name combines a random number with the current tick count, which makes clashes
			// between saves unlikely.
			string filename = "ScreenShot_" + UnityEngine.Random.Range(0,10000000) + "_" + DateTime.Now.Ticks.ToString() + ".png";
			string fileSavePath = System.IO.Path.Combine(TemporaryImageSaveDirectory, filename);
			System.IO.File.WriteAllBytes(fileSavePath, contents);
			
			// The written file's full path is what gets passed to the gallery and returned.
			SaveImageFileToDeviceGallery(fileSavePath);

			return fileSavePath;
		}

		public static void SaveCharacterForGallery(Character character, Texture2D texture)
		{
			EnsureDirectoriesExist();
			byte[] contents = texture.EncodeToPNG();
			// Destroy texture.
			UnityEngine.Object.Destroy(texture);

			// A character that already has a file name gets an image that matches it, so
			// Character_7.data pairs with Character_7.png.
			bool needsFilename = string.IsNullOrEmpty(character.Filename);
			string filename = needsFilename 
				? "Character_" + UnityEngine.Random.Range(0,10000000) + "_" + DateTime.Now.Ticks.ToString() + ".png" 
				: character.Filename.Replace(".data", ".png");
			
			// A new name is also written back to the character with the .data extension, so a
			// later save of its data matches this image.
			if(needsFilename){
				character.Filename = filename.Replace(".png", ".data");
			}

			string fileSavePath = System.IO.Path.Combine(CharacterSaveDirectory, filename);
			System.IO.File.WriteAllBytes(fileSavePath, contents);
		}




		public static void SaveImageFileToDeviceGallery(string path){
			AndroidGallerySave.SaveImageToGalleryByPath(path);
		}



		public static string LoadContentsFromFile(string filename)
		{
			EnsureDirectoriesExist();
			// A missing file returns null rather than throwing.
			if (!System.IO.File.Exists(System.IO.Path.Combine(CharacterSaveDirectory, filename)))
			{
				return null;
			}

			return System.IO.File.ReadAllText(System.IO.Path.Combine(CharacterSaveDirectory, filename));
		}


		public static byte[] LoadBytesFromFile(string filename)
		{
			EnsureDirectoriesExist();

			string fileSavePath = System.IO.Path.Combine(CharacterSaveDirectory, filename);
			if (!System.IO.File.Exists(fileSavePath))
			{
				return null;
			}

			return System.IO.File.ReadAllBytes(fileSavePath);
		}
		
		public static string[] ListFiles(string relativePath)
		{
			EnsureDirectoriesExist();

			// Paths are relative to the Saved folder. A missing folder yields an empty array, and
			// Directory.GetFiles returns full paths.
			string fullpath = System.IO.Path.Combine(CharacterSaveDirectory, relativePath);
			if(!Directory.Exists(fullpath)){
				return new string[]{};
			}
			return Directory.GetFiles(fullpath);
		}

		public static void DeleteFile(string filename)
		{

            EnsureDirectoriesExist();

			string path = System.IO.Path.Combine(CharacterSaveDirectory, filename);
			if (System.IO.File.Exists(path))
			{
				System.IO.File.Delete(path);
			}
		}
		
		/// <summary>
		/// Takes an absolute path and does not create folders, unlike DeleteFile.
		/// </summary>
		public static void DeleteFileByFullPath(string path){
			if (System.IO.File.Exists(path))
			{
				System.IO.File.Delete(path);
			}
		}

		public static string[] GetCharacterFiles()
		{
			string[] files = ListFiles("");
			List<string> fileList = new List<string>();
			for (int i = 0, len = files.Length; i < len; i++) {
				// Only names ending in .data count as character files; the image list below uses
				// .png in the same way.
				if(!files[i].EndsWith(".data")){
					continue;
				}
				fileList.Add(files[i]);
			}
			return fileList.ToArray();
		}

		public static string[] GetCharacterImageFiles()
		{
			string[] files = ListFiles("");
			List<string> fileList = new List<string>();
			for (int i = 0, len = files.Length; i < len; i++) {
				if(!files[i].EndsWith(".png")){
					continue;
				}
				fileList.Add(files[i]);
			}
			return fileList.ToArray();
		}
	}
}
