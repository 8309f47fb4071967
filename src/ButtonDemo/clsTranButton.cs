using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ButtonDemo
{
    /// <summary>
    /// 使用者自定按鈕
    /// </summary>
    public class clsTranButton : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;

        #region 公開屬性
        /// <summary>
        /// 按鈕狀態
        /// </summary>
        public enum ButtonStatus
        {
            Unfocus = 0,
            Focus = 1,
            Disable = 2
        }

        public Color TransparentKey
        {
            set { cTransparentKey = value; }
        }

        public Bitmap FocusImage
        {
            set { bFocus = value; }
        }

        public Bitmap UnfocusImage
        {
            set { bUnfocus = value; }
        }

        public Bitmap DisableImage
        {
            set { bDisable = value; }
        }

        public new bool Enabled //用來 Disable用的
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                // Enabling always returns to the unfocused picture, even with the pointer already
                // over the button; the hovered picture comes back on the next MouseEnter.
                if (value)  //Enable
                    bStatus = ButtonStatus.Unfocus;
                else        //disabled
                    bStatus = ButtonStatus.Disable;

                Invalidate();
            }
        }
        #endregion  公開屬性 end

        #region 私有屬性
        private Bitmap bFocus;
        private Bitmap bUnfocus;
        private Bitmap bDisable;

        private ButtonStatus bStatus;
        private System.Drawing.Graphics g;
        /// <summary>
        /// Pixels of this colour become transparent unless TransparentKey is set before the picture
        /// is drawn.
        /// </summary>
        private Color cTransparentKey = Color.White;
        #endregion 私有屬性 end
        /// <summary>
        /// 建構函式
        /// </summary>
        public clsTranButton()
        {
            //
            // 此為 Windows.Forms Class Designer 設計工具
            // 所需呼叫的函式。
            //
            InitializeComponent();
        }

        /// <summary>
        /// 清除任何使用中的資源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing && g != null)
            {
                g.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Size = new System.Drawing.Size(160, 128);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TranButton_Paint);
            this.MouseEnter += new System.EventHandler(this.TranButton_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.TranButton_MouseLeave);
        }

        #region Paint 事件
        /// <summary>
        /// Paint事件，繪圖用
        /// </summary>
        private void TranButton_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Draw();
        }

        /// <summary>
        /// 滑鼠進入按鈕時
        /// </summary>
        private void TranButton_MouseEnter(object sender, System.EventArgs e)
        {
            // While disabled, hovering is ignored; only setting Enabled to true leaves this state.
            if (bStatus == ButtonStatus.Disable)
                return;

            bStatus = ButtonStatus.Focus;
            Invalidate();
        }
        /// <summary>
        /// 滑鼠離開按鈕時
        /// </summary>
        private void TranButton_MouseLeave(object sender, System.EventArgs e)
        {
            if (bStatus == ButtonStatus.Disable)
                return;

            bStatus = ButtonStatus.Unfocus;
            Invalidate();
        }

        private void Draw()
        {
            if (g == null)
                g = CreateGraphics();
            switch (this.bStatus)
            {
                case ButtonStatus.Unfocus:
                    // With no picture set for the current state nothing is drawn over the background.
                    if (bUnfocus == null)
                        return;
                    // MakeTransparent alters the assigned bitmap itself, so the caller's bitmap
                    // changes too; a later TransparentKey adds to the earlier keying rather than
                    // undoing it.
                    bUnfocus.MakeTransparent(cTransparentKey);
                    // The picture is drawn at its own size from the top-left corner, not scaled to
                    // the control.
                    g.DrawImage(bUnfocus, 0, 0);
                    break;

                case ButtonStatus.Focus:
                    if (bFocus == null)
                        return;
                    bFocus.MakeTransparent(cTransparentKey);
                    g.DrawImage(bFocus, 0, 0);
                    break;

                case ButtonStatus.Disable:
                    if (bDisable == null)
                        return;
                    bDisable.MakeTransparent(cTransparentKey);
                    g.DrawImage(bDisable, 0, 0);
                    break;
            }
        }
        #endregion Paint 事件 end
    }
}
