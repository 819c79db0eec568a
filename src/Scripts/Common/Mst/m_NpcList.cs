public class m_NpcList
{
	public int no;
	public int charaId;
	public int npcId;
	public int rate;//確率
	public int prizeRateNo;//アピールタイムに係る確率値
	public int useFirstTime;//0 or 1 先輩有効
}
