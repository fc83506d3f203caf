/*
 * Builds a small window that shows three ButtonUser instances, run from Main. The first counts its
 * clicks into a label. The second gets a gradient colour and a solid-colour image. The third
 * starts disabled.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Example
{
    public class ExampleForm : Form
    {
        private ButtonUser.ButtonUser countButton;
        private ButtonUser.ButtonUser imageButton;
        private ButtonUser.ButtonUser disabledButton;
        private Label countLabel;
        private int count = 0;

        public ExampleForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.countButton = new ButtonUser.ButtonUser();
            this.imageButton = new ButtonUser.ButtonUser();
            this.disabledButton = new ButtonUser.ButtonUser();
            this.countLabel = new Label();
            // 
            // countButton
            // 
            this.countButton.Location = new Point(20, 20);
            this.countButton.Size = new Size(120, 30);
            this.countButton.Text = "Count";
            this.countButton.Click += new EventHandler(this.countButton_Click);
            // 
            // countLabel
            // 
            this.countLabel.Location = new Point(160, 27);
            this.countLabel.Size = new Size(120, 20);
            this.countLabel.Text = "Clicks: 0";
            // 
            // imageButton
            // 
            this.imageButton.Location = new Point(20, 70);
            this.imageButton.Size = new Size(120, 30);
            this.imageButton.Text = "Image";
            this.imageButton.GradientColor = Color.FromArgb(255, 200, 120);
            this.imageButton.ChickImage = FilledBitmap(Color.SteelBlue);
            // 
            // disabledButton
            // 
            this.disabledButton.Location = new Point(20, 120);
            this.disabledButton.Size = new Size(120, 30);
            this.disabledButton.Text = "Disabled";
            this.disabledButton.Enabled = false;
            // 
            // ExampleForm
            // 
            this.ClientSize = new Size(300, 170);
            this.Controls.Add(this.countButton);
            this.Controls.Add(this.countLabel);
            this.Controls.Add(this.imageButton);
            this.Controls.Add(this.disabledButton);
            this.Text = "ButtonUser";
        }

        /// <summary>
        /// Makes a 16 by 16 bitmap filled with one colour. The Graphics is disposed before
        /// returning, so only the bitmap outlives the call.
        /// </summary>
        private static Bitmap FilledBitmap(Color color)
        {
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(color);
            }
            return bitmap;
        }

        private void countButton_Click(object sender, EventArgs e)
        {
            // The label always shows the running total, for example "Clicks: 3" after three
            // clicks.
            count++;
            countLabel.Text = "Clicks: " + count;
        }

        [STAThread]
        static void Main()
        {
            Application.Run(new ExampleForm());
        }
    }
}
