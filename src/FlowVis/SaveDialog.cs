/*
 * A fixed dialog that saves what a D3D10Renderer shows as a BMP file. "Choose file" asks for a
 * path and puts it in the text box, and "Save" reads a width and a height, draws the renderer into
 * a bitmap of that size, writes it to that path and closes the dialog. The renderer is given to
 * the constructor and kept only for this drawing.
 */
using System;
using System.Windows.Forms;

namespace FlowVis
{
    public partial class SaveDialog : Form
    {
        private System.ComponentModel.Container components;
        /// <summary>
        /// Control drawn into the saved bitmap; set once by the constructor.
        /// </summary>
        private D3D10Renderer renderer;

        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.MaskedTextBox maskedTextBox1;
        private System.Windows.Forms.MaskedTextBox maskedTextBox2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;

        public SaveDialog(D3D10Renderer renderer)
        {
            InitializeComponent();
            this.renderer = renderer;
        }
        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                try {
                    if (components != null) components.Dispose();
                } finally {
                    base.Dispose(true);
                }
            } else {
                base.Dispose(false);
            }
        }
        #endregion Dispose

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.maskedTextBox1 = new System.Windows.Forms.MaskedTextBox();
            this.maskedTextBox2 = new System.Windows.Forms.MaskedTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(229, 86);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "Save";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(229, 12);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 1;
            this.button2.Text = "Choose file";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(12, 15);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(211, 20);
            this.textBox1.TabIndex = 2;
            // 
            // maskedTextBox1
            // 
            this.maskedTextBox1.Location = new System.Drawing.Point(195, 60);
            this.maskedTextBox1.Text = "1024";
            this.maskedTextBox1.Name = "maskedTextBox1";
            this.maskedTextBox1.PromptChar = ' ';
            this.maskedTextBox1.Size = new System.Drawing.Size(91, 20);
            this.maskedTextBox1.TabIndex = 3;
            // 
            // maskedTextBox2
            // 
            this.maskedTextBox2.Location = new System.Drawing.Point(53, 60);
            this.maskedTextBox2.Text = "1024";
            this.maskedTextBox2.Name = "maskedTextBox2";
            this.maskedTextBox2.PromptChar = ' ';
            this.maskedTextBox2.Size = new System.Drawing.Size(81, 20);
            this.maskedTextBox2.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 63);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Width:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(151, 63);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Height:";
            // 
            // SaveDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(316, 117);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.maskedTextBox2);
            this.Controls.Add(this.maskedTextBox1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "SaveDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Save";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private void button2_Click(object sender, EventArgs e)
        {
            SaveFileDialog sd = new SaveFileDialog();
            sd.Filter = "BMP Files (*.bmp)|*.bmp|All Files|";
            sd.FilterIndex = 0;
            sd.DefaultExt = "bmp";

            // On cancel the text box keeps whatever path it already held.
            if (sd.ShowDialog() == DialogResult.OK) {
                textBox1.Text = sd.FileName;
            }            
        }                        

        /// <summary>
        /// Writes the renderer's picture as a BMP of the typed width and height to the chosen file.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // maskedTextBox2 sits beside the "Width:" label and maskedTextBox1 beside "Height:".
            // Trim strips the space prompt characters, and int.Parse throws a FormatException on
            // an empty or non-numeric box before any bitmap is made.
            int width = int.Parse(maskedTextBox2.Text.Trim()), height = int.Parse(maskedTextBox1.Text.Trim());
            using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(width, height)) {
                // The renderer draws itself into the bitmap over a rectangle of the typed size
                // starting at the top-left corner, so the default 1024 by 1024 fills the whole
                // bitmap.
                renderer.DrawToBitmap(bmp, new System.Drawing.Rectangle(0, 0, width, height));
                bmp.Save(textBox1.Text, System.Drawing.Imaging.ImageFormat.Bmp);
            }
            // Reached only when Save returns normally, so a failed write leaves the dialog open
            // with its entries intact.
            Close();
        }
    }
}
