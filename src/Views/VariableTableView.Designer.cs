namespace MasterModbus.Presentation.Views
{
    partial class VariableTableView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer? components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);

            _disposed = true;
        }

        #region Component Designer generated code
        private bool _disposed;

        private Nevron.UI.WinForm.Controls.NUIPanel nuiPanel3;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox nTextBox10;
        private Nevron.UI.WinForm.Controls.NCheckBox nCheckBox2;
        private System.Windows.Forms.ComboBox nComboBox3;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox nComboBox4;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox nTextBox5;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox nTextBox6;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox nTextBox9;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox nTextBox8;
        private System.Windows.Forms.Label label12;
        private Nevron.UI.WinForm.Controls.NButton startReadButton;
        private Nevron.UI.WinForm.Controls.NSplitter nSplitter1;
        private Nevron.UI.WinForm.Controls.NUIPanel nuiPanel1;
        private Jalmenex.ExternalInterfaces.PanelCommands panelCommands2;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.ComboBox nComboBox1;
        private Nevron.UI.WinForm.Controls.NButton nButton1;
        private System.Windows.Forms.ComboBox nComboBox2;
        private Nevron.UI.WinForm.Controls.NDataGridView nDataGridView1;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VariableTableView));
            nuiPanel3 = new Nevron.UI.WinForm.Controls.NUIPanel();
            nButton1 = new Nevron.UI.WinForm.Controls.NButton();
            label14 = new System.Windows.Forms.Label();
            nTextBox10 = new System.Windows.Forms.TextBox();
            nCheckBox2 = new Nevron.UI.WinForm.Controls.NCheckBox();
            nComboBox1 = new System.Windows.Forms.ComboBox();
            nComboBox2 = new System.Windows.Forms.ComboBox();
            nComboBox3 = new System.Windows.Forms.ComboBox();
            label7 = new System.Windows.Forms.Label();
            nComboBox4 = new System.Windows.Forms.ComboBox();
            label8 = new System.Windows.Forms.Label();
            nTextBox5 = new System.Windows.Forms.TextBox();
            label9 = new System.Windows.Forms.Label();
            nTextBox6 = new System.Windows.Forms.TextBox();
            label10 = new System.Windows.Forms.Label();
            nTextBox9 = new System.Windows.Forms.TextBox();
            label13 = new System.Windows.Forms.Label();
            label11 = new System.Windows.Forms.Label();
            nTextBox8 = new System.Windows.Forms.TextBox();
            label12 = new System.Windows.Forms.Label();
            startReadButton = new Nevron.UI.WinForm.Controls.NButton();
            nSplitter1 = new Nevron.UI.WinForm.Controls.NSplitter();
            nuiPanel1 = new Nevron.UI.WinForm.Controls.NUIPanel();
            panelCommands2 = new Jalmenex.ExternalInterfaces.PanelCommands();
            nDataGridView1 = new Nevron.UI.WinForm.Controls.NDataGridView();
            errorProvider1 = new System.Windows.Forms.ErrorProvider(components);
            nuiPanel3.SuspendLayout();
            nuiPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nDataGridView1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)errorProvider1).BeginInit();
            SuspendLayout();
            // 
            // nuiPanel3
            // 
            nuiPanel3.AutoScroll = true;
            nuiPanel3.Controls.Add(nButton1);
            nuiPanel3.Controls.Add(label14);
            nuiPanel3.Controls.Add(nTextBox10);
            nuiPanel3.Controls.Add(nCheckBox2);
            nuiPanel3.Controls.Add(nComboBox1);
            nuiPanel3.Controls.Add(nComboBox2);
            nuiPanel3.Controls.Add(nComboBox3);
            nuiPanel3.Controls.Add(label7);
            nuiPanel3.Controls.Add(nComboBox4);
            nuiPanel3.Controls.Add(label8);
            nuiPanel3.Controls.Add(nTextBox5);
            nuiPanel3.Controls.Add(label9);
            nuiPanel3.Controls.Add(nTextBox6);
            nuiPanel3.Controls.Add(label10);
            nuiPanel3.Controls.Add(nTextBox9);
            nuiPanel3.Controls.Add(label13);
            nuiPanel3.Controls.Add(label11);
            nuiPanel3.Controls.Add(nTextBox8);
            nuiPanel3.Controls.Add(label12);
            nuiPanel3.Dock = System.Windows.Forms.DockStyle.Right;
            nuiPanel3.FillInfo.Color = System.Drawing.SystemColors.Control;
            nuiPanel3.FillInfo.FillStyle = Nevron.UI.WinForm.Controls.FillStyle.Solid;
            nuiPanel3.Location = new System.Drawing.Point(294, 0);
            nuiPanel3.MinScrollSize = new System.Drawing.Size(260, 299);
            nuiPanel3.Name = "nuiPanel3";
            nuiPanel3.Palette.BaseScheme = Nevron.UI.WinForm.Controls.ColorScheme.Butter;
            nuiPanel3.Palette.BlendStyle = Nevron.UI.BlendStyle.HTML_Classic;
            nuiPanel3.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            nuiPanel3.Size = new System.Drawing.Size(288, 306);
            nuiPanel3.TabIndex = 8;
            nuiPanel3.Text = "nuiPanel3";
            // 
            // nButton1
            // 
            resources.ApplyResources(nButton1, "nButton1");
            nButton1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            nButton1.Location = new System.Drawing.Point(223, 170);
            nButton1.Name = "nButton1";
            nButton1.Palette.BaseScheme = Nevron.UI.WinForm.Controls.ColorScheme.Butter;
            nButton1.Palette.BlendStyle = Nevron.UI.BlendStyle.HTML_Classic;
            nButton1.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            nButton1.Size = new System.Drawing.Size(20, 20);
            nButton1.TabIndex = 34;
            nButton1.UseVisualStyleBackColor = false;
            nButton1.Click += OnCommandVariableClick;
            // 
            // label14
            // 
            resources.ApplyResources(label14, "label14");
            label14.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label14.Location = new System.Drawing.Point(16, 223);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(136, 18);
            label14.TabIndex = 33;
            label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nTextBox10
            // 
            errorProvider1.SetIconPadding(nTextBox10, 4);
            nTextBox10.Location = new System.Drawing.Point(19, 244);
            nTextBox10.Multiline = true;
            nTextBox10.Name = "nTextBox10";
            nTextBox10.Size = new System.Drawing.Size(224, 41);
            nTextBox10.TabIndex = 8;
            // 
            // nCheckBox2
            // 
            nCheckBox2.ButtonProperties.BorderOffset = 2;
            resources.ApplyResources(nCheckBox2, "nCheckBox2");
            nCheckBox2.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            nCheckBox2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            nCheckBox2.Location = new System.Drawing.Point(16, 194);
            nCheckBox2.Name = "nCheckBox2";
            nCheckBox2.Palette.BaseScheme = Nevron.UI.WinForm.Controls.ColorScheme.Butter;
            nCheckBox2.Palette.BlendStyle = Nevron.UI.BlendStyle.HTML_Classic;
            nCheckBox2.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            nCheckBox2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            nCheckBox2.Size = new System.Drawing.Size(132, 17);
            nCheckBox2.TabIndex = 7;
            // 
            // nComboBox1
            // 
            nComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            errorProvider1.SetIconPadding(nComboBox1, (int)resources.GetObject("nComboBox1.IconPadding"));
            resources.ApplyResources(nComboBox1, "nComboBox1");
            nComboBox1.Location = new System.Drawing.Point(134, 88);
            nComboBox1.Name = "nComboBox1";
            nComboBox1.Size = new System.Drawing.Size(109, 18);
            nComboBox1.TabIndex = 3;
            // 
            // nComboBox2
            // 
            errorProvider1.SetIconPadding(nComboBox2, (int)resources.GetObject("nComboBox2.IconPadding"));
            resources.ApplyResources(nComboBox2, "nComboBox2");
            nComboBox2.Location = new System.Drawing.Point(134, 145);
            nComboBox2.MaxDropDownItems = 1;
            nComboBox2.Name = "nComboBox2";
            nComboBox2.Size = new System.Drawing.Size(109, 21);
            nComboBox2.TabIndex = 5;
            // 
            // nComboBox3
            // 
            nComboBox3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            errorProvider1.SetIconPadding(nComboBox3, (int)resources.GetObject("nComboBox3.IconPadding"));
            resources.ApplyResources(nComboBox3, "nComboBox3");
            nComboBox3.Location = new System.Drawing.Point(134, 121);
            nComboBox3.Name = "nComboBox3";
            nComboBox3.Size = new System.Drawing.Size(109, 18);
            nComboBox3.TabIndex = 4;
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label7.Location = new System.Drawing.Point(15, 121);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(113, 18);
            label7.TabIndex = 18;
            label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nComboBox4
            // 
            nComboBox4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            errorProvider1.SetIconPadding(nComboBox4, (int)resources.GetObject("nComboBox4.IconPadding"));
            resources.ApplyResources(nComboBox4, "nComboBox4");
            nComboBox4.Name = "nComboBox4";
            nComboBox4.Location = new System.Drawing.Point(134, 40);
            nComboBox4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            nComboBox4.Size = new System.Drawing.Size(109, 18);
            nComboBox4.TabIndex = 1;
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label8.Location = new System.Drawing.Point(15, 40);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(113, 18);
            label8.TabIndex = 15;
            label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nTextBox5
            // 
            errorProvider1.SetIconPadding(nTextBox5, (int)resources.GetObject("nTextBox5.IconPadding"));
            resources.ApplyResources(nTextBox5, "nTextBox5");
            nTextBox5.Location = new System.Drawing.Point(134, 88);
            nTextBox5.Name = "nTextBox5";
            nTextBox5.Size = new System.Drawing.Size(109, 18);
            nTextBox5.TabIndex = 3;
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label9.Location = new System.Drawing.Point(15, 88);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(113, 18);
            label9.TabIndex = 17;
            label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nTextBox6
            // 
            errorProvider1.SetIconPadding(nTextBox6, (int)resources.GetObject("nTextBox6.IconPadding"));
            resources.ApplyResources(nTextBox6, "nTextBox6");
            nTextBox6.Location = new System.Drawing.Point(134, 64);
            nTextBox6.Name = "nTextBox6";
            nTextBox6.Size = new System.Drawing.Size(109, 18);
            nTextBox6.TabIndex = 2;
            // 
            // label10
            // 
            resources.ApplyResources(label10, "label10");
            label10.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label10.Location = new System.Drawing.Point(15, 64);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(113, 18);
            label10.TabIndex = 16;
            label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nTextBox9
            // 
            resources.ApplyResources(nTextBox9, "nTextBox9");
            nTextBox9.Location = new System.Drawing.Point(134, 170);
            nTextBox9.Name = "nTextBox9";
            nTextBox9.ReadOnly = true;
            nTextBox9.Size = new System.Drawing.Size(83, 18);
            nTextBox9.TabIndex = 6;
            // 
            // label13
            // 
            resources.ApplyResources(label13, "label13");
            label13.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label13.Location = new System.Drawing.Point(15, 170);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(113, 18);
            label13.TabIndex = 2;
            label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label11.Location = new System.Drawing.Point(15, 145);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(113, 18);
            label11.TabIndex = 2;
            label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nTextBox8
            // 
            errorProvider1.SetIconPadding(nTextBox8, (int)resources.GetObject("nTextBox8.IconPadding"));
            resources.ApplyResources(nTextBox8, "nTextBox8");
            nTextBox8.Location = new System.Drawing.Point(134, 16);
            nTextBox8.Name = "nTextBox8";
            nTextBox8.Size = new System.Drawing.Size(109, 18);
            nTextBox8.TabIndex = 0;
            // 
            // label12
            // 
            resources.ApplyResources(label12, "label12");
            label12.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label12.Location = new System.Drawing.Point(15, 16);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(113, 18);
            label12.TabIndex = 14;
            label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // startReadButton
            // 
            resources.ApplyResources(startReadButton, "startReadButton");
            startReadButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            startReadButton.Location = new System.Drawing.Point(223, 168);
            startReadButton.Name = "startReadButton";
            startReadButton.Palette.BaseScheme = Nevron.UI.WinForm.Controls.ColorScheme.Butter;
            startReadButton.Palette.BlendStyle = Nevron.UI.BlendStyle.HTML_Classic;
            startReadButton.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            startReadButton.Size = new System.Drawing.Size(20, 18);
            startReadButton.TabIndex = 31;
            startReadButton.UseVisualStyleBackColor = false;
            // 
            // nSplitter1
            // 
            resources.ApplyResources(nSplitter1, "nSplitter1");
            nSplitter1.Dock = System.Windows.Forms.DockStyle.Right;
            nSplitter1.Location = new System.Drawing.Point(289, 0);
            nSplitter1.MinimumSize = new System.Drawing.Size(5, 34);
            nSplitter1.Name = "nSplitter1";
            nSplitter1.Size = new System.Drawing.Size(5, 306);
            nSplitter1.TabIndex = 11;
            nSplitter1.TabStop = false;
            // 
            // nuiPanel1
            // 
            nuiPanel1.Controls.Add(panelCommands2);
            nuiPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            nuiPanel1.Location = new System.Drawing.Point(0, 0);
            nuiPanel1.Name = "nuiPanel1";
            nuiPanel1.Palette.BaseScheme = Nevron.UI.WinForm.Controls.ColorScheme.Butter;
            nuiPanel1.Palette.BlendStyle = Nevron.UI.BlendStyle.HTML_Classic;
            nuiPanel1.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            nuiPanel1.Size = new System.Drawing.Size(289, 306);
            nuiPanel1.TabIndex = 14;
            nuiPanel1.Text = "nuiPanel1";
            // 
            // panelCommands2
            // 
            resources.ApplyResources(panelCommands2, "panelCommands2");
            panelCommands2.BorderColor = System.Drawing.Color.Empty;
            panelCommands2.Content = nDataGridView1;
            panelCommands2.Dock = System.Windows.Forms.DockStyle.Fill;
            panelCommands2.Location = new System.Drawing.Point(0, 0);
            panelCommands2.Margin = new System.Windows.Forms.Padding(4);
            panelCommands2.Name = "panelCommands2";
            panelCommands2.Size = new System.Drawing.Size(287, 304);
            panelCommands2.TabIndex = 4;
            // 
            // nDataGridView1
            // 
            resources.ApplyResources(nDataGridView1, "nDataGridView1");
            nDataGridView1.Palette = (Nevron.UI.WinForm.Controls.NPalette)resources.GetObject("nDataGridView1.Palette");
            nDataGridView1.AllowUserToAddRows = false;
            nDataGridView1.AllowUserToDeleteRows = false;
            nDataGridView1.AllowUserToResizeRows = false;
            nDataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            nDataGridView1.BackgroundColor = System.Drawing.Color.FromArgb(225, 225, 225);
            nDataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            nDataGridView1.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            nDataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            nDataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            nDataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            nDataGridView1.EnableCellCustomDraw = false;
            nDataGridView1.GridColor = System.Drawing.Color.FromArgb(180, 180, 180);
            nDataGridView1.Location = new System.Drawing.Point(0, 0);
            nDataGridView1.MultiSelect = false;
            nDataGridView1.Name = "nDataGridView1";
            nDataGridView1.RowHeadersVisible = false;
            nDataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            nDataGridView1.Size = new System.Drawing.Size(287, 276);
            nDataGridView1.TabIndex = 6;
            // 
            // errorProvider1
            // 
            errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            errorProvider1.ContainerControl = this;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(nuiPanel1);
            Controls.Add(nSplitter1);
            Controls.Add(nuiPanel3);
            Name = "VariableTableView";
            Size = new System.Drawing.Size(582, 306);
            nuiPanel3.ResumeLayout(false);
            nuiPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)nDataGridView1).EndInit();
            ((System.ComponentModel.ISupportInitialize)errorProvider1).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
