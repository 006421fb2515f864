/*
 * Declares Form1's private nested enum of three KML altitude modes, valued 0 to 2 in order.
 */
using System.Windows.Forms;


namespace EXCEL转KML高级模式通用版本高尔夫
{
	public partial class Form1 : Form
	{
		//可选贴地属性
		private enum LineMode
		{
            clampToSeaFloor, //贴海底
			relativeToGround,//相对于地面高度
			relativeToSeaFloor//相对于海底高度	
		}
	}
}
