/// <summary>
/// Lesson id and count; copy2existingObj copies both fields onto an existing target object.
/// </summary>
public class u_Lesson
{
    /// <summary>レッスンID</summary>
    public int lessonId;
    /// <summary>レッスンの数</summary>
    public int num;

    public void copy2existingObj(u_Lesson target)
    {
        target.lessonId = this.lessonId;
        target.num = this.num;
    }
}
