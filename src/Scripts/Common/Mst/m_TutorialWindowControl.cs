/// <summary>
/// Master row choosing which text to show at each tutorial step.
/// </summary>
public class m_TutorialWindowControl {
	public int		sceneStep;		// シーンステップ
	public int		tutorialStep;	// いつ出すか（ReportScene）
	public int		subStep;
	public int		textId;			// 説明文言ID
}
