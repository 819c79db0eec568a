public class m_LessonSerifRate
{
	public int lessonLineupId;//m_LessonLineupRateのid
	/// <summary>
	/// Uses the same values as m_Lesson.kind.
	/// </summary>
	public int serifId;//m_lessonのkindと同じ
	public int rate;//確率
}
