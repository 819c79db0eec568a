/*
 * Gives each URL one Texture2D, created blank on the first request and shared by every UITexture
 * later set to that URL.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// URLの画像をUITextureに貼る(同じURLは使い回す)
/// ここには画像のダウンロードと展開が無いので、URLを名前にした空のテクスチャを貼るだけ
/// </summary>
public class KotodamaUrlTexture : SingletonMonoBehaviour<KotodamaUrlTexture>
{
	Dictionary<string, Texture2D> textureCache = new Dictionary<string, Texture2D>();

	/// <summary>
	/// URLの画像を貼る
	/// </summary>
	/// <param name="url">画像のURL</param>
	/// <param name="ui_texture">貼り先</param>
	/// <param name="size">画像の大きさ(0なら貼り先の大きさ)</param>
	public void SetTexture(string url, UITexture ui_texture, int size = 0)
	{
		if (!textureCache.ContainsKey(url)) {
			// The size is fixed by the first call for a URL: a first call with size 128 makes a
			// 128x128 texture, and later calls reuse it whatever size they pass.
			int w = (size > 0) ? size : ui_texture.width;
			int h = (size > 0) ? size : ui_texture.height;
			Texture2D tex = new Texture2D(w, h);
			tex.name = url;
			textureCache.Add(url, tex);
		}
		ui_texture.mainTexture = textureCache[url];
	}
}
