using System;

/// <summary>
/// インスペクタで表示のみ(編集不可)にする印
/// Unityではエディタ側の描画で使う。ここではエディタが無いので印だけ
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ReadOnlyAttribute : Attribute
{
}
