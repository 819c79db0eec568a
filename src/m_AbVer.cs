/*
 * Holds one row of the asset bundle version table: the asset path, the bundle path that holds it,
 * a version, and integer download and read types that the nested enums give names to. The bundle
 * URL joins a base URL setting, the fixed segment "os1/" and the bundle path.
 */
using System.IO;

/// <summary>アセットバンドルバージョンマスタ</summary>
public class m_AbVer
{
    /// <summary>アセット名</summary>
    public string assetPath;

    /// <summary>アセットバンドル名</summary>
    public string bundlePath;

    /// <summary>バージョン</summary>
    public int ver;

    /// <summary>ダウンロード種別</summary>
    public int dlType;
    public enum DlType
    {
        First = 1,
        AfterUserRegist = 2,
        AsRequired = 10,
        Manifest = 99,
    }

    /// <summary>読み込み種別</summary>
    public int readType;
    public enum ReadType
    {
        CacheOrDownload = 1,
        CreateFromFile = 2,
    }

    //-------------------- 以下 メソッド

    /// <summary>アセットファイル名</summary>
    public string assetFileName { get { return Path.GetFileName(assetPath); } }

    /// <summary>バンドルURL</summary>
    public string bundleUrl { get { return KotodamaSetting.abUrlBase + "os" + 1.ToString() + "/" + bundlePath; } }

}
