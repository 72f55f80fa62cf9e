namespace DALROTIA.Controls
{
	// 结构体
	public struct RECT 
	{
		/// <summary>
		/// Same layout as DALROTIA.CommonControl.RECT but in another namespace, so the two types do
		/// not convert into each other.
		/// </summary>
		public int left;
		public int top;
		public int right;
		public int bottom;
	}
}
