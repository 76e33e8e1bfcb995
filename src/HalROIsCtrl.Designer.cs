namespace HalROIs
{
    partial class HalROIsCtrl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HalROIsCtrl));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel_Image = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel_Pos = new System.Windows.Forms.ToolStripStatusLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.hWindowControl = new HalconDotNet.HWindowControl();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.toolStripAction = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonNone = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButton区域运算 = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItem_合并 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_交集 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_差集 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButton圆形 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton椭圆 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton矩形1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton矩形2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton多边形 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton删除 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton缩放 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton平移 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton放大镜 = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStripAction.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel_Pos,
            this.toolStripStatusLabel_Image});
            this.statusStrip1.Location = new System.Drawing.Point(0, 0);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(693, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            this.statusStrip1.Visible = false;
            // 
            // toolStripStatusLabel_Image
            // 
            this.toolStripStatusLabel_Image.Name = "toolStripStatusLabel_Image";
            this.toolStripStatusLabel_Image.Size = new System.Drawing.Size(31, 17);
            this.toolStripStatusLabel_Image.Text = "Size";
            // 
            // toolStripStatusLabel_Pos
            // 
            this.toolStripStatusLabel_Pos.Name = "toolStripStatusLabel_Pos";
            this.toolStripStatusLabel_Pos.Size = new System.Drawing.Size(54, 17);
            this.toolStripStatusLabel_Pos.Text = "Position";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.hWindowControl);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(693, 485);
            this.panel1.TabIndex = 4;
            // 
            // hWindowControl
            // 
            this.hWindowControl.BackColor = System.Drawing.Color.Black;
            this.hWindowControl.BorderColor = System.Drawing.Color.Black;
            this.hWindowControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hWindowControl.ImagePart = new System.Drawing.Rectangle(0, 0, 640, 480);
            this.hWindowControl.Location = new System.Drawing.Point(0, 0);
            this.hWindowControl.Name = "hWindowControl";
            this.hWindowControl.Size = new System.Drawing.Size(693, 485);
            this.hWindowControl.TabIndex = 0;
            this.hWindowControl.WindowSize = new System.Drawing.Size(693, 485);
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.BottomToolStripPanel
            // 
            this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.statusStrip1);
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.panel1);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(693, 485);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(693, 532);
            this.toolStripContainer1.TabIndex = 5;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripAction);
            // 
            // toolStripAction
            // 
            this.toolStripAction.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripAction.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNone,
            this.toolStripDropDownButton区域运算,
            this.toolStripButton圆形,
            this.toolStripButton椭圆,
            this.toolStripButton矩形1,
            this.toolStripButton矩形2,
            this.toolStripButton多边形,
            this.toolStripSeparator2,
            this.toolStripButton删除,
            this.toolStripSeparator3,
            this.toolStripButton缩放,
            this.toolStripButton平移,
            this.toolStripSeparator4,
            this.toolStripButton放大镜});
            this.toolStripAction.Location = new System.Drawing.Point(3, 0);
            this.toolStripAction.Name = "toolStripAction";
            this.toolStripAction.Size = new System.Drawing.Size(481, 25);
            this.toolStripAction.TabIndex = 1;
            this.toolStripAction.Text = "toolStrip1";
            // 
            // toolStripButtonNone
            // 
            this.toolStripButtonNone.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonNone.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNone.Image")));
            this.toolStripButtonNone.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonNone.Name = "toolStripButtonNone";
            this.toolStripButtonNone.Size = new System.Drawing.Size(44, 22);
            this.toolStripButtonNone.Text = "None";
            // 
            // toolStripDropDownButton区域运算
            // 
            this.toolStripDropDownButton区域运算.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton区域运算.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_合并,
            this.toolStripMenuItem_交集,
            this.toolStripMenuItem_差集});
            this.toolStripDropDownButton区域运算.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton区域运算.Image")));
            this.toolStripDropDownButton区域运算.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton区域运算.Name = "toolStripDropDownButton区域运算";
            this.toolStripDropDownButton区域运算.Size = new System.Drawing.Size(45, 22);
            this.toolStripDropDownButton区域运算.Text = "合并";
            // 
            // toolStripMenuItem_合并
            // 
            this.toolStripMenuItem_合并.Name = "toolStripMenuItem_合并";
            this.toolStripMenuItem_合并.Size = new System.Drawing.Size(100, 22);
            this.toolStripMenuItem_合并.Text = "合并";
            // 
            // toolStripMenuItem_交集
            // 
            this.toolStripMenuItem_交集.Name = "toolStripMenuItem_交集";
            this.toolStripMenuItem_交集.Size = new System.Drawing.Size(100, 22);
            this.toolStripMenuItem_交集.Text = "交集";
            // 
            // toolStripMenuItem_差集
            // 
            this.toolStripMenuItem_差集.Name = "toolStripMenuItem_差集";
            this.toolStripMenuItem_差集.Size = new System.Drawing.Size(100, 22);
            this.toolStripMenuItem_差集.Text = "差集";
            // 
            // toolStripButton圆形
            // 
            this.toolStripButton圆形.CheckOnClick = true;
            this.toolStripButton圆形.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton圆形.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton圆形.Image")));
            this.toolStripButton圆形.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton圆形.Name = "toolStripButton圆形";
            this.toolStripButton圆形.Size = new System.Drawing.Size(36, 22);
            this.toolStripButton圆形.Text = "圆形";
            // 
            // toolStripButton椭圆
            // 
            this.toolStripButton椭圆.CheckOnClick = true;
            this.toolStripButton椭圆.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton椭圆.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton椭圆.Image")));
            this.toolStripButton椭圆.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton椭圆.Name = "toolStripButton椭圆";
            this.toolStripButton椭圆.Size = new System.Drawing.Size(36, 22);
            this.toolStripButton椭圆.Text = "椭圆";
            // 
            // toolStripButton矩形1
            // 
            this.toolStripButton矩形1.CheckOnClick = true;
            this.toolStripButton矩形1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton矩形1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton矩形1.Image")));
            this.toolStripButton矩形1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton矩形1.Name = "toolStripButton矩形1";
            this.toolStripButton矩形1.Size = new System.Drawing.Size(43, 22);
            this.toolStripButton矩形1.Text = "矩形1";
            // 
            // toolStripButton矩形2
            // 
            this.toolStripButton矩形2.CheckOnClick = true;
            this.toolStripButton矩形2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton矩形2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton矩形2.Image")));
            this.toolStripButton矩形2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton矩形2.Name = "toolStripButton矩形2";
            this.toolStripButton矩形2.Size = new System.Drawing.Size(43, 22);
            this.toolStripButton矩形2.Text = "矩形2";
            // 
            // toolStripButton多边形
            // 
            this.toolStripButton多边形.CheckOnClick = true;
            this.toolStripButton多边形.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton多边形.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton多边形.Image")));
            this.toolStripButton多边形.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton多边形.Name = "toolStripButton多边形";
            this.toolStripButton多边形.Size = new System.Drawing.Size(48, 22);
            this.toolStripButton多边形.Text = "多边形";
            this.toolStripButton多边形.ToolTipText = "多边形";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButton删除
            // 
            this.toolStripButton删除.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton删除.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton删除.Image")));
            this.toolStripButton删除.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton删除.Name = "toolStripButton删除";
            this.toolStripButton删除.Size = new System.Drawing.Size(36, 22);
            this.toolStripButton删除.Text = "删除";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButton缩放
            // 
            this.toolStripButton缩放.CheckOnClick = true;
            this.toolStripButton缩放.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton缩放.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton缩放.Image")));
            this.toolStripButton缩放.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton缩放.Name = "toolStripButton缩放";
            this.toolStripButton缩放.Size = new System.Drawing.Size(36, 22);
            this.toolStripButton缩放.Text = "缩放";
            // 
            // toolStripButton平移
            // 
            this.toolStripButton平移.CheckOnClick = true;
            this.toolStripButton平移.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton平移.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton平移.Image")));
            this.toolStripButton平移.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton平移.Name = "toolStripButton平移";
            this.toolStripButton平移.Size = new System.Drawing.Size(36, 22);
            this.toolStripButton平移.Text = "平移";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButton放大镜
            // 
            this.toolStripButton放大镜.CheckOnClick = true;
            this.toolStripButton放大镜.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton放大镜.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton放大镜.Image")));
            this.toolStripButton放大镜.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton放大镜.Name = "toolStripButton放大镜";
            this.toolStripButton放大镜.Size = new System.Drawing.Size(48, 22);
            this.toolStripButton放大镜.Text = "放大镜";
            // 
            // HalROIsCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "HalROIsCtrl";
            this.Size = new System.Drawing.Size(693, 532);
            this.Load += new System.EventHandler(this.HalROIsCtrl_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStripAction.ResumeLayout(false);
            this.toolStripAction.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_Image;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_Pos;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStrip toolStripAction;
        private System.Windows.Forms.ToolStripButton toolStripButtonNone;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton区域运算;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_合并;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_交集;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_差集;
        private System.Windows.Forms.ToolStripButton toolStripButton圆形;
        private System.Windows.Forms.ToolStripButton toolStripButton椭圆;
        private System.Windows.Forms.ToolStripButton toolStripButton矩形1;
        private System.Windows.Forms.ToolStripButton toolStripButton矩形2;
        private System.Windows.Forms.ToolStripButton toolStripButton多边形;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButton删除;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButton缩放;
        private System.Windows.Forms.ToolStripButton toolStripButton平移;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton toolStripButton放大镜;
        private HalconDotNet.HWindowControl hWindowControl;
    }
}
