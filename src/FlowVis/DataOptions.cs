/*
 * A docked panel that shows the loaded dataset's properties and lets the user show, hide or delete
 * its files. RefreshDataListBox rebuilds the summary list from the shared Data object and refills
 * the checked file list. Checking files fills the detail list with each file's vector and scalar
 * ranges. The Show, Hide and Delete buttons pass each checked file name to the host, then refresh
 * the panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace flowvis
{
    public class DataOptions : WeifenLuo.WinFormsUI.Docking.DockContent
    {
        private System.Windows.Forms.CheckedListBox dataListBox;
        private System.Windows.Forms.Button showButton;
        private System.Windows.Forms.Button hideButton;
        private System.Windows.Forms.Button DeleteButton;
        private Data data;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ListBox datasetListBox;
        private System.Windows.Forms.ListBox additionalListBox;
        /// <summary>
        /// Receives show, hide and delete requests keyed by the file names listed in dataListBox.
        /// </summary>
        private IDataOptionsHost host = null;
        private System.ComponentModel.Container components = null;

        public DataOptions(Data data, IDataOptionsHost host)
        {
            this.data = data;
            this.host = host;
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds every list from the current Data state. Refilling dataListBox creates unchecked
        /// items, so all check marks are lost. additionalListBox is cleared so it never shows
        /// details for files that are no longer checked.
        /// </summary>
        public void RefreshDataListBox()
        {
            datasetListBox.Items.Clear();
            datasetListBox.Items.Add("geometry file: " + data.GeometryFile);
            datasetListBox.Items.Add("dataset: " + data.DatasetName + " NT " + data.NT + " NF " + data.NF + " DT " + data.DT);
            datasetListBox.Items.Add("Dimensions (x, y, z): (" + data.xDim + ", " + data.yDim + ", " + data.zDim + ")");
            datasetListBox.Items.Add("Minimum x: " + data.MinimumXPosition);
            datasetListBox.Items.Add("Maximum x: " + data.MaximumXPosition);
            datasetListBox.Items.Add("Range Width: " + data.RangeWidth);
            datasetListBox.Items.Add("Minimum y: " + data.MinimumYPosition);
            datasetListBox.Items.Add("Maximum y: " + data.MaximumYPosition);
            datasetListBox.Items.Add("Range Height: " + data.RangeHeight);
            datasetListBox.Items.Add("Minimum z: " + data.MinimumZPosition);
            datasetListBox.Items.Add("Maximum z: " + data.MaximumZPosition);
            datasetListBox.Items.Add("Range Depth: " + data.RangeDepth);

            dataListBox.Items.Clear();
            // The list shows the entries of FileArray in their stored order. These same strings
            // are later passed to getFileID and to the host.
            dataListBox.Items.AddRange(data.FileArray.ToArray());
            additionalListBox.Items.Clear();
        }

        /// <summary>
        /// Wired to SelectedIndexChanged, so the details follow the checked set whenever the
        /// selection changes. The list is rebuilt from scratch each time, one block per checked
        /// file, with a dashed separator after each block.
        /// </summary>
        private void dataListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            additionalListBox.Items.Clear();

            foreach(string selected in dataListBox.CheckedItems)
            {
                // fileID indexes the per-file vector-length arrays directly and picks the file's
                // block in the scalar arrays.
                int fileID = data.getFileID(selected);
                additionalListBox.Items.Add("file: " + selected + " nr: " + fileID);
                additionalListBox.Items.Add("Minimum Vector length: "  + data.MinimumVectorsLength[fileID]);
                additionalListBox.Items.Add("Maximum Vector length: "  + data.MaximumVectorsLength[fileID]);
                additionalListBox.Items.Add("Range Vector length: "    + data.RangeVectorsLength[fileID]);

                for(int i = 0; i < data.NF; ++i)
                {
                    // Scalar statistics are stored flat, with NF entries per file. For example,
                    // with NF = 3, scalar 1 of file 2 is at index 3*2+1 = 7.
                    additionalListBox.Items.Add("Minimum Scalar"+i + ": " + data.MinimumScalarValue[(data.NF * fileID) + i]);
                    additionalListBox.Items.Add("Maximum Scalar"+i + ": " + data.MaximumScalarValue[(data.NF * fileID) + i]);
                    additionalListBox.Items.Add("Range Scalar"+i + ": "   + data.RangeScalarValue[(data.NF * fileID) + i]);
                }
                additionalListBox.Items.Add("---------------------------------------");
            }
        }

        #region Windows Code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The container is released only on an explicit Dispose, not during finalization.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataListBox = new System.Windows.Forms.CheckedListBox();
            this.showButton = new System.Windows.Forms.Button();
            this.hideButton = new System.Windows.Forms.Button();
            this.DeleteButton = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.additionalListBox = new System.Windows.Forms.ListBox();
            this.datasetListBox = new System.Windows.Forms.ListBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataListBox
            // 
            this.dataListBox.Location = new System.Drawing.Point(9, 213);
            this.dataListBox.Name = "dataListBox";
            this.dataListBox.Size = new System.Drawing.Size(207, 64);
            this.dataListBox.TabIndex = 0;
            this.dataListBox.SelectedIndexChanged += new System.EventHandler(this.dataListBox_SelectedIndexChanged);
            // 
            // showButton
            // 
            this.showButton.Location = new System.Drawing.Point(12, 280);
            this.showButton.Name = "showButton";
            this.showButton.Size = new System.Drawing.Size(56, 24);
            this.showButton.TabIndex = 1;
            this.showButton.Text = "Show";
            this.showButton.Click += new System.EventHandler(this.showButton_Click);
            // 
            // hideButton
            // 
            this.hideButton.Location = new System.Drawing.Point(84, 280);
            this.hideButton.Name = "hideButton";
            this.hideButton.Size = new System.Drawing.Size(56, 24);
            this.hideButton.TabIndex = 2;
            this.hideButton.Text = "Hide";
            this.hideButton.Click += new System.EventHandler(this.hideButton_Click);
            // 
            // DeleteButton
            // 
            this.DeleteButton.Location = new System.Drawing.Point(154, 280);
            this.DeleteButton.Name = "DeleteButton";
            this.DeleteButton.Size = new System.Drawing.Size(56, 24);
            this.DeleteButton.TabIndex = 3;
            this.DeleteButton.Text = "Delete";
            this.DeleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.additionalListBox);
            this.groupBox1.Controls.Add(this.datasetListBox);
            this.groupBox1.Controls.Add(this.dataListBox);
            this.groupBox1.Controls.Add(this.hideButton);
            this.groupBox1.Controls.Add(this.DeleteButton);
            this.groupBox1.Controls.Add(this.showButton);
            this.groupBox1.Location = new System.Drawing.Point(1, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(226, 547);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Dataset Properties";
            // 
            // additionalListBox
            // 
            this.additionalListBox.HorizontalScrollbar = true;
            this.additionalListBox.Location = new System.Drawing.Point(10, 312);
            this.additionalListBox.Name = "additionalListBox";
            this.additionalListBox.Size = new System.Drawing.Size(206, 225);
            this.additionalListBox.TabIndex = 5;
            // 
            // datasetListBox
            // 
            this.datasetListBox.Location = new System.Drawing.Point(9, 15);
            this.datasetListBox.Name = "datasetListBox";
            this.datasetListBox.Size = new System.Drawing.Size(206, 186);
            this.datasetListBox.TabIndex = 4;
            // 
            // DataOptions
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(229, 656);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HideOnClose = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DataOptions";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockLeft;
            this.ShowInTaskbar = false;
            this.Text = "DataOptions";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private void showButton_Click(object sender, System.EventArgs e)
        {
            // Each checked name is sent to the host separately. The refresh afterwards re-reads
            // Data and drops the check marks.
            foreach(string selected in dataListBox.CheckedItems)
                host.ShowDocument(selected);
            RefreshDataListBox();
        }

        private void hideButton_Click(object sender, System.EventArgs e)
        {
            foreach(string selected in dataListBox.CheckedItems)
                host.HideDocument(selected);
            RefreshDataListBox();
        }

        private void DeleteButton_Click(object sender, System.EventArgs e)
        {
            // Deletion goes through the host. The refresh that follows rebuilds the lists from
            // whatever files remain in Data.
            foreach(string selected in dataListBox.CheckedItems)
                host.DeleteData(selected);

            RefreshDataListBox();
        }
    }
}
