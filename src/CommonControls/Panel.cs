/*
 * A WinForms panel that starts with a fixed single-line border and otherwise paints just as the
 * base panel does.
 */
using System.Windows.Forms;


namespace DALROTIA.CommonControls
{
    /// <summary>
    /// 自定义的Panel对象
    /// </summary>
    public class Panel : System.Windows.Forms.Panel
    {
        public Panel()
        {
            this.BorderStyle = BorderStyle.FixedSingle;

        }
        //画图
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }
    }
}
