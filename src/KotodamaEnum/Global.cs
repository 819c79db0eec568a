namespace KotodamaEnum
{
	/// <summary>
	/// 共通の定数
	/// </summary>
	public static class Global
	{
		/// <summary>
		/// 通信結果 (HttpRecvDataBase.RCode と同じ値)
		/// </summary>
		public enum IsSuccess
		{
			/// <summary>
			/// Cast from RCode.Succeed so both enums compare equal as ints.
			/// </summary>
			Sccess = (int)HttpRecvDataBase.RCode.Succeed,	// 成功
		}
	}
}
