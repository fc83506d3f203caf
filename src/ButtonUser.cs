/*
 * Draws a Windows Forms button entirely through its own paint code, picking a fill and image from
 * the last mouse state the mouse handlers recorded. Each mouse override stores a state in
 * buttonState and calls Invalidate. OnPaint then clears to the parent's back color, draws that
 * state's background and finally the text with a white offset shadow. Click is raised as soon as
 * the button is pressed, and the mouseUp flag lets OnClick drop the second Click raised on
 * release.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace ButtonUser
{
    public class ButtonUser : Button
    {
        /// <summary>
        /// Starts as mouseCancel, the enum's zero value, which OnPaint draws the same as mouseLeave
        /// while the button is enabled.
        /// </summary>
        private ButtonUser.ButtonState buttonState;
        /// <summary>
        /// End color of the idle gradient and the flat hover fill, exposed through GradientColor.
        /// </summary>
        private Color gradientColor;
        private enum ButtonState
        {
            mouseCancel, mouseEnter, mouseDown, mouseLeave
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        private System.ComponentModel.IContainer components = null;
        private Image chickimage = null;
        /// <summary>
        /// True only while base.OnMouseUp runs, which is when OnClick must swallow the release
        /// Click.
        /// </summary>
        private bool mouseUp = false;

        public ButtonUser()
        {
            InitializeComponent();
            gradientColor = Color.FromArgb(226, 251, 255);
            // UserPaint makes OnPaint responsible for drawing the whole control instead of the
            // system button renderer.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// The default string matches the constructor's color, so the designer does not serialize
        /// an unchanged value.
        /// </summary>
        [DefaultValue(typeof(Color), "226, 251, 255")]
        [Description(" 定义按钮背景渐变色")]
        public Color GradientColor
        {
            get
            {
                return gradientColor;
            }
            set
            {
                // Repaints only on a real change, so assigning the same color causes no redraw.
                if (!gradientColor.Equals(value))
                {
                    gradientColor = value;
                    this.Invalidate();
                }
            }
        }

        [Description("点击时的图像")]
        [DefaultValue(typeof(Image), null)]
        public Image ChickImage
        {
            get
            {
                return chickimage;
            }
            set
            {
                // No Invalidate here, so a new image first appears on the next press.
                chickimage = value;
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            buttonState = ButtonUser.ButtonState.mouseEnter;
            this.Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            buttonState = ButtonUser.ButtonState.mouseDown;
            this.Invalidate();
            base.OnMouseDown(mevent);
            // OnClick passes this Click through because mouseUp is still false at this point.
            this.OnClick(mevent);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            buttonState = ButtonUser.ButtonState.mouseLeave;
            this.Invalidate();
            // Click was already raised on press, so OnClick drops the one the base Button raises
            // on release.
            mouseUp = true;
            // The finally resets the flag even if a handler throws; otherwise later Clicks, such
            // as keyboard ones, would keep being dropped.
            try
            {
                base.OnMouseUp(mevent);
            }
            finally
            {
                mouseUp = false;
            }
        }

        protected override void OnClick(EventArgs e)
        {
            if (!mouseUp)
            {
                base.OnClick(e);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            buttonState = ButtonUser.ButtonState.mouseLeave;
            this.Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            // Filling the clip with the parent's color makes the one-pixel ring outside
            // ReturnRectangle blend into the parent.
            using (Brush brush = new SolidBrush(this.Parent.BackColor))
            {
                pevent.Graphics.FillRectangle(brush, pevent.ClipRectangle);
            }

            if (!this.Enabled)
            {
                // Disabled overrides the recorded state and resets it, so after re-enabling the
                // button draws as idle until the next mouse event.
                buttonState = ButtonState.mouseCancel;
                DrawButton_mouseCancel(pevent.Graphics);
            }
            else if (buttonState == ButtonUser.ButtonState.mouseEnter)
            {
                DrawButton_mouseEnter(pevent.Graphics);
            }
            else if (buttonState == ButtonUser.ButtonState.mouseDown)
            {
                DrawButton_mouseDown(pevent.Graphics);
            }
            else
            {
                DrawButton_mouseLeave(pevent.Graphics);
            }
            DrawLine(pevent.Graphics);
            DrawString(pevent.Graphics);
        }

        //绘制区域
        private Rectangle ReturnRectangle()
        {
            // For a 100x30 button this gives a 98x28 rectangle at (1,1), leaving a one-pixel edge
            // in the parent's color.
            return new Rectangle(1, 1, this.Width - 2, this.Height - 2);
        }

        //Button不可用时的画笔
        private Brush ReturnCancelBrush()
        {
            return new SolidBrush(Color.FromArgb(230, 230, 230));
        }

        //Button mouseenter画笔
        private Brush ReturnMoveBrush()
        {
            return new SolidBrush(gradientColor);
        }

        //Button mouseleave 画笔
        private Brush ReturnBrush()
        {
            // The gradient runs from white at the top to gradientColor at the bottom over the full
            // client area, though only the inset rectangle is filled.
            return new LinearGradientBrush(this.ClientRectangle, Color.White, gradientColor, LinearGradientMode.Vertical);
        }

        //Drawing Button mouseCancel
        private void DrawButton_mouseCancel(Graphics graphics)
        {
            using (Brush brush = ReturnCancelBrush())
            {
                graphics.FillRectangle(brush, ReturnRectangle());
            }
        }

        //Drawing Button mouseLeave
        private void DrawButton_mouseLeave(Graphics graphics)
        {
            using (Brush brush = ReturnBrush())
            {
                graphics.FillRectangle(brush, ReturnRectangle());
            }
            if (this.BackgroundImage != null)
            {
                // Scaled to one pixel larger than the control and drawn at the origin, the image
                // covers the gradient wherever it is opaque.
                using (Bitmap image = new Bitmap(BackgroundImage, Width + 1, Height + 1))
                {
                    graphics.DrawImage(image, 0, 0);
                }
            }

        }
        //Drawing Button mouseEnter
        private void DrawButton_mouseEnter(Graphics graphics)
        {
            using (Brush brush = ReturnMoveBrush())
            {
                graphics.FillRectangle(brush, ReturnRectangle());
            }
            if (this.BackgroundImage != null)
            {
                // The image is shrunk by 4 and drawn at (2,2), so a 100x30 button shows a 96x26
                // image inside a two-pixel hover-color margin.
                using (Bitmap image = new Bitmap(this.BackgroundImage, Width - 4, Height - 4))
                {
                    graphics.DrawImage(image, 2, 2);
                }
            }
        }

        private void DrawButton_mouseDown(Graphics graphics)
        {
            using (Brush brush = ReturnCancelBrush())
            {
                graphics.FillRectangle(brush, ReturnRectangle());
            }
            if (chickimage != null)
            {
                // While pressed, ChickImage is stretched to the full control over the grey fill,
                // and BackgroundImage is not drawn.
                using (Bitmap image = new Bitmap(chickimage, Width, Height))
                {
                    graphics.DrawImage(image, 0, 0);
                }
            }
        }

        private void DrawLine(Graphics graphics)
        {
        }

        //字符
        private void DrawString(Graphics graphics)
        {
            //计算文字长宽
            SizeF sizef = graphics.MeasureString(this.Text, this.Font);

            // Centers the measured text, so Width 100 and a 40-wide text give x = 30. The shadow
            // sits one pixel right and down from the text.
            Point textPoint = new Point(Convert.ToInt16((this.Width - sizef.Width) / 2), Convert.ToInt16((this.Height - sizef.Height) / 2 + 1));
            Point shadowPoint = new Point(Convert.ToInt16((this.Width - sizef.Width) / 2 + 1), Convert.ToInt16((this.Height - sizef.Height) / 2 + 2));
          
            using (Brush shadow = new SolidBrush(Color.White), brush = new SolidBrush(this.ForeColor))
            {
                // The shadow is drawn first so the ForeColor text paints over it.
                graphics.DrawString(this.Text, this.Font, shadow, shadowPoint);
                graphics.DrawString(this.Text, this.Font, brush, textPoint);
            }
        }
    }
}
