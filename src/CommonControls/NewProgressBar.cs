/*
 * A fixed-size user control that shows a label above a progress bar and can animate the bar with a
 * timer. InitializeComponent creates tmrBarJD enabled, ticking every 200 ms and marshalled to this
 * control's thread, but the Load handler stops it, so after loading the bar stands still unless
 * outside code re-enables the public timer. Resize always forces the control back to 295 by 40.
 */
using System;
using System.Timers;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DALROTIA.CommonControls
{
	/// <summary>
	/// 进度条
	/// </summary>
    public class NewProgressBar : System.Windows.Forms.UserControl
    {

        public System.Timers.Timer tmrBarJD;
        private System.Windows.Forms.Panel panProgress;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.ProgressBar barJD;

        public NewProgressBar()
        {
            // 该调用是设计器所必需的。
            InitializeComponent();
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                tmrBarJD.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tmrBarJD = new System.Timers.Timer();
            this.panProgress = new System.Windows.Forms.Panel();
            this.barJD = new System.Windows.Forms.ProgressBar();
            this.label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.tmrBarJD)).BeginInit();
            this.panProgress.SuspendLayout();
            this.SuspendLayout();
            // 
            // tmrBarJD
            // 
            this.tmrBarJD.Enabled = true;
            this.tmrBarJD.Interval = 200;
            this.tmrBarJD.SynchronizingObject = this;
            this.tmrBarJD.Elapsed += new System.Timers.ElapsedEventHandler(this.tmrBarJD_Elapsed);
            // 
            // panProgress
            // 
            this.panProgress.BackColor = System.Drawing.SystemColors.Desktop;
            this.panProgress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panProgress.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.barJD,
																					  this.label3});
            this.panProgress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panProgress.Name = "panProgress";
            this.panProgress.Size = new System.Drawing.Size(288, 40);
            this.panProgress.TabIndex = 66;
            // 
            // barJD
            // 
            this.barJD.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barJD.Location = new System.Drawing.Point(0, 18);
            this.barJD.Name = "barJD";
            this.barJD.Size = new System.Drawing.Size(286, 20);
            this.barJD.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label3.Location = new System.Drawing.Point(112, 2);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(79, 14);
            this.label3.TabIndex = 0;
            this.label3.Text = "数据读取中…";
            // 
            // NewProgressBar
            // 
            this.BackColor = System.Drawing.SystemColors.Desktop;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                           this.panProgress});
            this.Name = "NewProgressBar";
            this.Size = new System.Drawing.Size(288, 40);
            this.Resize += new System.EventHandler(this.NewProgressBar_Resize);
            this.Load += new System.EventHandler(this.NewProgressBar_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tmrBarJD)).EndInit();
            this.panProgress.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// 进度条
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmrBarJD_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            
            // Resetting before the increment keeps Value in range; with the default Maximum of
            // 100, a tick at 100 sets 0 and then 1.
            if(barJD.Value == barJD.Maximum)  //如果当前进度条等于最大值时
            {
                barJD.Value = 0;  //设置当前进度为0
            }
            barJD.Value++;  //设置进度条的长度
        }
        
        private void NewProgressBar_Load(object sender, System.EventArgs e)
        {
            tmrBarJD.Enabled = false;  //隐藏进度条
            tmrBarJD.Stop();  //停止进度条运行
        }

        /// <summary>
        /// 改变窗体大小事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewProgressBar_Resize(object sender, System.EventArgs e)
        {
            this.Height = 40;  //设置高度
            this.Width = 295;  //设置宽度
        }
    }
}
