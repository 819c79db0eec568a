public class m_MiniGame {

	public int no; // id

	public int gameId; // どのミニゲームか

}
