namespace Brinotor
{
	/// <summary>
	/// オーディションのテキスト(m_Audition.textId)の列番号
	/// </summary>
	public enum TEXTCSV
	{
		ArticleName = 4,	// 作品名(続編のタイトル、無印は空)
	}
}
