/*
 * Serializable HttpSendDataBase subclass holding storyId, u_workId and an integer list, advPrmArr.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpSendData_story_Clear : HttpSendDataBase
{
	public int storyId;

	public int u_workId;

	public List<int> advPrmArr;
}
