public class m_TutorialButtonControl {
	public string	btnName;		// どのボタンか
	public int		tutorialStep;	// 動かすタイミングはこのチュートリアルステップのとき
	public int		subStep;
	public int		targetPosX;		// 移動先x
	public int		targetPosY;		// 移動先y
	public int		targetPosZ;		// 移動先z
	public int		targetAngle;	// 回転値（y軸）
}
