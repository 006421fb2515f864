namespace KML处理专家
{
	partial class creatnetworklink
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.NumericUpDown numericUpDown1;
		private System.Windows.Forms.Button button2;
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			button1 = new System.Windows.Forms.Button();
			textBox1 = new System.Windows.Forms.TextBox();
			comboBox1 = new System.Windows.Forms.ComboBox();
			numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			button2 = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(numericUpDown1)).BeginInit();
			SuspendLayout();
			// 
			// button1
			// 
			button1.Location = new System.Drawing.Point(34, 22);
			button1.Name = "button1";
			button1.Size = new System.Drawing.Size(54, 32);
			button1.TabIndex = 0;
			button1.Text = "Open";
			button1.UseVisualStyleBackColor = true;
			button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// textBox1
			// 
			textBox1.Location = new System.Drawing.Point(100, 25);
			textBox1.Multiline = true;
			textBox1.Name = "textBox1";
			textBox1.Size = new System.Drawing.Size(316, 28);
			textBox1.TabIndex = 1;
			// 
			// comboBox1
			// 
			comboBox1.FormattingEnabled = true;
			comboBox1.Items.AddRange(new object[] {"onInterval"});
			comboBox1.Location = new System.Drawing.Point(269, 71);
			comboBox1.Name = "comboBox1";
			comboBox1.Size = new System.Drawing.Size(147, 20);
			comboBox1.TabIndex = 2;
			comboBox1.Text = "onInterval";
			// 
			// numericUpDown1
			// 
			numericUpDown1.Location = new System.Drawing.Point(269, 126);
			numericUpDown1.Name = "numericUpDown1";
			numericUpDown1.Size = new System.Drawing.Size(147, 21);
			numericUpDown1.TabIndex = 3;
			numericUpDown1.Value = new decimal(new int[] {5,0,0,0});
			// 
			// button2
			// 
			button2.Location = new System.Drawing.Point(34, 180);
			button2.Name = "button2";
			button2.Size = new System.Drawing.Size(54, 32);
			button2.TabIndex = 4;
			button2.Text = "Create";
			button2.UseVisualStyleBackColor = true;
			button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// creatnetworklink
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(447, 266);
			Controls.Add(button2);
			Controls.Add(numericUpDown1);
			Controls.Add(comboBox1);
			Controls.Add(textBox1);
			Controls.Add(button1);
			Name = "creatnetworklink";
			Text = "creatnetworklink";
			Load += new System.EventHandler(this.creatnetworklink_Load);
			((System.ComponentModel.ISupportInitialize)(numericUpDown1)).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
