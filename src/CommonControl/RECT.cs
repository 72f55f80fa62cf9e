/*
 * Plain value type of four signed 32-bit edges: left, top, right, bottom.
 */
namespace DALROTIA.CommonControl
{
	using System;

	// 结构体
	public struct RECT 
	{
		public Int32 left;
		public Int32 top;
		public Int32 right;
		public Int32 bottom;
	}
}
