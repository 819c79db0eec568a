public class m_LessonLineupRate
{
	public int lessonId;//m_Lessonのid
	public int lessonLineupId;//レッスンラインアップのid
	public int rate;//確率
	/// <summary>
	/// Weight used in place of rate while the dedicated lesson has not yet appeared.
	/// </summary>
	public int firstRate;//専用レッスンが排出されていない場合の重み
}
