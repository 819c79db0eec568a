/*
 * Serializable HttpSendDataBase subclass with lessonId, an integer resourceType, num and a nested
 * ResourceType enum where Point is 1 and Item is 2.
 */
using System;

[Serializable]
public class HttpSendData_lesson_Attend : HttpSendDataBase
{
	public int lessonId;
	public int resourceType;
	public int num;
	public enum ResourceType
	{
		Point = 1,
		Item
	}
}
