/*
 * Drives a ButtonUser on a shown navy form through hover, press and disabled states, then checks
 * the pixels it paints. Each test gets a fresh form and button from the constructor, and Dispose
 * closes the form afterwards. Draw renders the button to a bitmap, and AssertNear compares sampled
 * colours with a small tolerance.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Xunit;

namespace ButtonUser.Tests
{
    // One class, so xunit runs these one at a time: Windows Forms under Mono must not run in parallel.
    public class ButtonUserTests : IDisposable
    {
        private static readonly Color parentColor = Color.Navy;
        private static readonly Color gradientColor = Color.FromArgb(255, 0, 0);
        /// <summary>
        /// This is the face colour the tests expect while the button is pressed or disabled.
        /// </summary>
        private static readonly Color grey = Color.FromArgb(230, 230, 230);

        // Calls the protected mouse handlers the way Windows Forms calls them; press and release go
        // through WndProc as the window's messages.
        private class MouseButton : ButtonUser
        {
            public void Enter() { OnMouseEnter(EventArgs.Empty); }
            public void Leave() { OnMouseLeave(EventArgs.Empty); }
            /// <summary>
            /// Down sends the left-button press message with the button flag set in wParam, and Up
            /// sends the release message with no buttons held.
            /// </summary>
            public void Down() { Send(0x0201, 1); }
            public void Up() { Send(0x0202, 0); }

            private void Send(int message, int buttons)
            {
                // lParam carries y in its high 16 bits and x in its low 16 bits, so 10 << 16 | 10
                // is the point (10, 10) inside the 100 by 30 button.
                Message m = Message.Create(Handle, message, (IntPtr)buttons, (IntPtr)(10 << 16 | 10));
                WndProc(ref m);
            }
        }

        private Form form;
        private MouseButton button;

        public ButtonUserTests()
        {
            form = new Form();
            form.BackColor = parentColor;
            button = new MouseButton();
            button.Size = new Size(100, 30);
            button.GradientColor = gradientColor;
            form.Controls.Add(button);
            // Showing the form gives the button a window handle for WndProc, and it gives a parent
            // whose colour the resting corners are expected to show.
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        private Bitmap Draw()
        {
            Bitmap bitmap = new Bitmap(button.Width, button.Height);
            button.DrawToBitmap(bitmap, new Rectangle(0, 0, button.Width, button.Height));
            return bitmap;
        }

        private static void AssertNear(Color expected, Color actual)
        {
            // Each channel may differ by up to 24. For example, an expected (255, 0, 0) accepts
            // (240, 10, 5) but rejects (220, 0, 0).
            Assert.True(Math.Abs(expected.R - actual.R) <= 24 && Math.Abs(expected.G - actual.G) <= 24
                && Math.Abs(expected.B - actual.B) <= 24, "expected " + expected + ", got " + actual);
        }

        private static Bitmap Filled(Color color)
        {
            Bitmap bitmap = new Bitmap(100, 30);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(color);
            }
            return bitmap;
        }

        private void AssertResting()
        {
            // The corner, the bottom row and the right edge show the parent colour. The face runs
            // from white at row 1 down to the gradient colour at row 28.
            Bitmap bitmap = Draw();
            AssertNear(parentColor, bitmap.GetPixel(0, 0));
            AssertNear(parentColor, bitmap.GetPixel(99, 15));
            AssertNear(parentColor, bitmap.GetPixel(5, 29));
            AssertNear(Color.White, bitmap.GetPixel(5, 1));
            AssertNear(gradientColor, bitmap.GetPixel(5, 28));
        }

        [Fact]
        public void RestingLookHasRimGradientTextAndBackgroundImage()
        {
            button.Text = "W";
            button.Font = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold);
            button.ForeColor = Color.Lime;
            AssertResting();
            Bitmap bitmap = Draw();
            bool textSeen = false;
            for (int x = 0; x < bitmap.Width; x++)
            {
                // Only an exact Lime pixel on the middle row counts, because the text colour is
                // checked without tolerance.
                textSeen |= bitmap.GetPixel(x, 15).ToArgb() == Color.Lime.ToArgb();
            }
            Assert.True(textSeen);

            button.BackgroundImage = Filled(Color.Yellow);
            // At rest, a background image covers the face right out to the corner pixel.
            AssertNear(Color.Yellow, Draw().GetPixel(0, 0));
        }

        [Fact]
        public void HoverShowsSolidColourAndInsetImageUntilLeave()
        {
            button.Enter();
            Bitmap bitmap = Draw();
            AssertNear(gradientColor, bitmap.GetPixel(5, 1));
            AssertNear(gradientColor, bitmap.GetPixel(5, 28));

            button.BackgroundImage = Filled(Color.Yellow);
            bitmap = Draw();
            // While hovered, the image is inset two pixels. Pixels (1, 1) and (98, 28) keep the
            // solid colour, while (2, 2) through (97, 27) show the image.
            AssertNear(gradientColor, bitmap.GetPixel(1, 1));
            AssertNear(Color.Yellow, bitmap.GetPixel(2, 2));
            AssertNear(Color.Yellow, bitmap.GetPixel(97, 27));
            AssertNear(gradientColor, bitmap.GetPixel(98, 28));

            button.BackgroundImage = null;
            button.Leave();
            AssertResting();
        }

        [Fact]
        public void PressRaisesOneClickAndShowsGreyThenChickImage()
        {
            int clicks = 0, downs = 0, ups = 0;
            button.Click += delegate { clicks++; };
            button.MouseDown += delegate { downs++; };
            button.MouseUp += delegate { ups++; };
            button.Down();
            // Click is raised on the press, and the release below must not raise a second one.
            Assert.Equal(1, clicks);
            AssertNear(grey, Draw().GetPixel(5, 1));

            button.ChickImage = Filled(Color.Yellow);
            Bitmap bitmap = Draw();
            // While pressed, a ChickImage fills the whole button, corners included.
            AssertNear(Color.Yellow, bitmap.GetPixel(0, 0));
            AssertNear(Color.Yellow, bitmap.GetPixel(99, 29));

            button.Up();
            Assert.Equal(1, clicks);
            Assert.Equal(1, downs);
            Assert.Equal(1, ups);
            AssertResting();
        }

        [Fact]
        public void DisabledIsGreyEvenOnHoverAndRestsWhenEnabledAgain()
        {
            button.Enabled = false;
            button.Enter();
            Bitmap bitmap = Draw();
            AssertNear(grey, bitmap.GetPixel(5, 1));
            AssertNear(grey, bitmap.GetPixel(5, 28));

            button.Enabled = true;
            AssertResting();
        }

        [Fact]
        public void NewGradientColorRepaintsAndSameColorDoesNot()
        {
            int invalidated = 0;
            button.Invalidated += delegate { invalidated++; };
            // Invalidated fires once for a changed colour and does not fire again when the same
            // colour is set.
            button.GradientColor = Color.Blue;
            Assert.Equal(1, invalidated);
            button.GradientColor = Color.Blue;
            Assert.Equal(1, invalidated);
        }
    }
}
