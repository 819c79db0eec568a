public class m_LessonTerm
{
	public int lessonId;//レッスンのID
	public int fromTime;//開始日時
	public int toTime;//終了日時
	/// <summary>
	/// Replaces m_Lesson.imgId while fromTime to toTime covers the current time.
	/// </summary>
	public int imgId;
}
