using System.Windows.Forms;
using System.Data;
using DALROTIA.CommonControl;

namespace DALROTIA.CommonControls.NewControl
{
    /// <summary>
    /// 功能：自定义组合框的增强型类
    /// </summary>
    public class NewCombBoxInput : ComboBoxInput
    {
        public NewCombBoxInput()
        {
            // The key value is compared with ShowFormKeyValue on every key press; F9 is the default.
            this.KeyDown += new KeyEventHandler(NewCombBoxInput_KeyDown);//为自定义的组合框添加按键事件
        }

        //记录启用窗口的资料
        private int showformkeyvalue = (int)Keys.F9;
        /// <summary>
        /// 获取或设置打开窗体的快捷键
        /// 默认为F9
        /// </summary>
        public int ShowFormKeyValue
        {
            get { return showformkeyvalue; }
            set { showformkeyvalue = value; }
        }
        
        //自定义组合框的按键事件方法
        private void NewCombBoxInput_KeyDown(object sender, KeyEventArgs e)
        {
            //判断输入的是否为启动选项窗体
            if (e.KeyValue == showformkeyvalue)
            {
                showdialog();
            }

            //如果按回车则模行按下TAB键
            if (e.KeyCode == Keys.Enter)
            {
                // Enter moves focus on like Tab. A Tab sent by SendKeys is not handled as a dialog
                // key under Mono, so the next control is selected directly.
                this.FindForm().SelectNextControl(this, true, true, true, true);
            }
        }
        
        /// <summary>
        /// 打开选择窗体
        /// </summary>
        public void ShowSelectedForm()
        {
            showdialog();
        }

        /// <summary>
        /// 打开一个可以搜索输入内容的窗体
        /// </summary>
        private void showdialog()
        {
            //初始化数据资料
            // DataSource must already be a DataView; any other binding makes this cast throw
            // before the dialog opens.
            DataView dv = (DataView)this.DataSource;

            // A filter of "like '%'" matches every row, so the dialog starts with the full list;
            // it is set again after the dialog closes so the bound list is left unfiltered.
            dv.RowFilter = DisplayMember + " like '%'";

            //定义窗体打开位置
            Combind_Form combwindow = new Combind_Form(dv);
            // The screen position of this control's bottom-left corner, so the dialog opens just
            // below the box.
            System.Drawing.Point location = this.PointToScreen(new System.Drawing.Point(0, this.Height));
            
            combwindow.Location = location;
            combwindow.myWidth = DropDownWidth;
            combwindow.DisplayMember = DisplayMember;
            combwindow.ValueMember = ValueMember;
            // The search box is 14 pixels narrower than the combo box.
            combwindow.TextBoxWidth = this.Width - 14;
            combwindow.textBox1.Height = 18;

            // Modal: the lines below run only after the dialog has closed.
            combwindow.ShowDialog();
            dv.RowFilter = DisplayMember + " like '%'";

            //把当前选择赋给自定义组合框
            this.SelectedValue = combwindow.SelectedValue;

            combwindow.Dispose();
        }
    }
}
