/*
 * Wraps CommonFileManager so every file-level call (text, JSON, binary, encrypted, existence check
 * and delete) passes the file name through CommonEncoder.getSha before it reaches storage, while
 * the directory is passed unchanged. Files written here must be read, checked or deleted through
 * this class with the same plain name, because calling CommonFileManager directly with that name
 * skips the getSha step.
 */
using UnityEngine;
using LitJson;
using System.Security.Cryptography;
using UniLinq;

public static class KotodamaFileManager{
		/// <summary>
		/// Key and IV strings handed to CommonFileManager; the same pair goes to both writeEncFile
		/// and readEncFile.
		/// </summary>
		private const string commonKey = "commonKeyPlaceholder000000000000";
		private const string commonIV = "commonIvPlaceholder0000000000000";

	#region static
		///<summary>
		/// テキストファイルを書き込み
		/// </summary>
		public static void writeTextFile(string text, string dir, string fileName)
		{
			CommonFileManager.writeTextFile(text,dir,CommonEncoder.getSha(fileName));
		}
		///<summary>
		/// テキストファイルを読み込み
		/// </summary>
		public static string readTextFile(string dir, string fileName)
		{
			return CommonFileManager.readTextFile(dir,CommonEncoder.getSha(fileName));
		}

		/// <summary>
		/// Jsonファイルを作成
		/// </summary>
		public static void writeJsonFile(object objData, string dir, string fileName)
		{
			CommonFileManager.writeJsonFile(objData,dir,CommonEncoder.getSha(fileName));
		}

		/// <summary>
		/// Jsonファイルを読み取り
		/// </summary>
		public static T readJsonFile<T>(string dir, string fileName)
		{
			return CommonFileManager.readJsonFile<T>(dir,CommonEncoder.getSha(fileName));
		}

		/// <summary>
		/// バイナリファイルを作成
		/// </summary>
		public static void writeBinFile(byte[] binData, string dir, string fileName)
		{
			CommonFileManager.writeBinFile(binData,dir,CommonEncoder.getSha(fileName));
		}

		/// <summary>
		/// バイナリファイルを読み取り
		/// </summary>
		public static byte[] readBinFile(string dir, string fileName)
		{
			return CommonFileManager.readBinFile(dir,CommonEncoder.getSha(fileName));
		}

		/// <summary>
		/// Stores objData encrypted under commonKey and commonIV; read it back with readEncFile and
		/// the same fileName.
		/// </summary>
		public static void writeEncFile(object objData, string dir, string fileName)
		{
			CommonFileManager.writeEncFile(objData,dir,CommonEncoder.getSha(fileName),commonKey,commonIV);
		}
		public static T readEncFile<T>(string dir,string fileName)
		{
			return CommonFileManager.readEncFile<T>(dir,CommonEncoder.getSha(fileName),commonKey,commonIV);
		}
	
		/// <summary>
		/// ファイルの存在確認
		/// </summary>
		public static bool fileExists(string dir, string fileName)
		{
			return CommonFileManager.fileExists(dir,CommonEncoder.getSha(fileName));
		}
		
		/// <summary>
		/// ファイルを消去
		/// </summary>
		public static void delFile(string dir, string fileName)
		{
			CommonFileManager.delFile(dir,CommonEncoder.getSha(fileName));
		}
		
		/// <summary>
		/// フォルダの存在確認
		/// </summary>
		public static bool dirExists(string dir)
		{
			// Directory operations take dir as is; only file names go through getSha.
			return CommonFileManager.dirExists(dir);
		}
		
		/// <summary>
		/// フォルダを消去
		/// </summary>
		public static void delDir(string dir)
		{
			CommonFileManager.delDir(dir);
		}

		#endregion

}
