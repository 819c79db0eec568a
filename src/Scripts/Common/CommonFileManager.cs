/*
 * Reads and writes files under Application.persistentDataPath/dir/fileName, with text, JSON and
 * AES-encrypted JSON layered over the byte read and write. Every read first checks that the file
 * exists, so a missing file gives null or default(T) instead of an exception. Writes create the
 * folder and overwrite the file.
 */
using System.IO;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using LitJson;

/// <summary>
/// ファイル入出力　Application.persistentDataPath/フォルダ/ファイル名
/// 無いファイルを読むと null（既定値）を返す
/// </summary>
public static class CommonFileManager
{
	#region static
		///<summary>
		/// テキストファイルを書き込み
		/// </summary>
		public static void writeTextFile(string text, string dir, string fileName)
		{
			writeBinFile(Encoding.UTF8.GetBytes(text), dir, fileName);
		}

		///<summary>
		/// テキストファイルを読み込み
		/// </summary>
		public static string readTextFile(string dir, string fileName)
		{
			byte[] data = readBinFile(dir, fileName);
			if (data == null)
			{
				return null;
			}
			return Encoding.UTF8.GetString(data);
		}

		/// <summary>
		/// Jsonファイルを作成
		/// </summary>
		public static void writeJsonFile(object objData, string dir, string fileName)
		{
			writeTextFile(JsonMapper.ToJson(objData), dir, fileName);
		}

		/// <summary>
		/// Jsonファイルを読み取り
		/// </summary>
		public static T readJsonFile<T>(string dir, string fileName)
		{
			string json = readTextFile(dir, fileName);
			if (json == null)
			{
				return default(T);
			}
			// A missing file gives default(T): null for classes, 0 for int.
			return JsonMapper.ToObject<T>(json);
		}

		/// <summary>
		/// バイナリファイルを作成
		/// </summary>
		public static void writeBinFile(byte[] binData, string dir, string fileName)
		{
			// CreateDirectory does nothing if the folder exists, and WriteAllBytes replaces any
			// existing file.
			Directory.CreateDirectory(dirPath(dir));
			File.WriteAllBytes(filePath(dir, fileName), binData);
		}

		/// <summary>
		/// バイナリファイルを読み取り
		/// </summary>
		public static byte[] readBinFile(string dir, string fileName)
		{
			if (!fileExists(dir, fileName))
			{
				return null;
			}
			return File.ReadAllBytes(filePath(dir, fileName));
		}

		/// <summary>
		/// 暗号化したJsonファイルを作成（AES 鍵32バイト・IVは先頭16バイト）
		/// </summary>
		public static void writeEncFile(object objData, string dir, string fileName, string key, string iv)
		{
			byte[] data = Encoding.UTF8.GetBytes(JsonMapper.ToJson(objData));
			using (Aes aes = createAes(key, iv))
			using (ICryptoTransform enc = aes.CreateEncryptor())
			{
				// CBC with PKCS7 padding rounds up to the next 16-byte block: 20 bytes of JSON
				// become 32, and 32 become 48.
				writeBinFile(enc.TransformFinalBlock(data, 0, data.Length), dir, fileName);
			}
		}

		/// <summary>
		/// 暗号化したJsonファイルを読み取り
		/// </summary>
		public static T readEncFile<T>(string dir, string fileName, string key, string iv)
		{
			byte[] data = readBinFile(dir, fileName);
			if (data == null)
			{
				return default(T);
			}
			using (Aes aes = createAes(key, iv))
			using (ICryptoTransform dec = aes.CreateDecryptor())
			{
				// Reading needs the same key and iv as writing; otherwise the result is garbage or
				// a padding exception.
				return JsonMapper.ToObject<T>(Encoding.UTF8.GetString(dec.TransformFinalBlock(data, 0, data.Length)));
			}
		}

		/// <summary>
		/// ファイルの存在確認
		/// </summary>
		public static bool fileExists(string dir, string fileName)
		{
			return File.Exists(filePath(dir, fileName));
		}

		/// <summary>
		/// ファイルを消去
		/// </summary>
		public static void delFile(string dir, string fileName)
		{
			if (fileExists(dir, fileName))
			{
				File.Delete(filePath(dir, fileName));
			}
		}

		/// <summary>
		/// フォルダの存在確認
		/// </summary>
		public static bool dirExists(string dir)
		{
			return Directory.Exists(dirPath(dir));
		}

		/// <summary>
		/// フォルダを消去
		/// </summary>
		public static void delDir(string dir)
		{
			if (dirExists(dir))
			{
				// Deletes the folder with everything in it.
				Directory.Delete(dirPath(dir), true);
			}
		}
	#endregion

	private static string dirPath(string dir)
	{
		// Path.Combine returns dir unchanged if dir is an absolute path.
		return Path.Combine(Application.persistentDataPath, dir);
	}

	private static string filePath(string dir, string fileName)
	{
		return Path.Combine(dirPath(dir), fileName);
	}

	private static Aes createAes(string key, string iv)
	{
		Aes aes = Aes.Create();
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		// The key's UTF-8 bytes must be 16, 24 or 32 long, or setting Aes.Key throws.
		aes.Key = Encoding.UTF8.GetBytes(key);

		byte[] iv_bytes = new byte[16];
		// Only the first 16 UTF-8 bytes of iv are used; an iv shorter than 16 bytes makes
		// Array.Copy throw.
		System.Array.Copy(Encoding.UTF8.GetBytes(iv), iv_bytes, 16);
		aes.IV = iv_bytes;
		return aes;
	}
}
