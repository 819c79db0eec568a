public class m_ShopCate
{
	public int id;//セリフショップカテゴリID
	public int textId;//カテゴリ名
	public int serialCateId;//ゲーム内解放で焼くシリアルコードグループ
}
