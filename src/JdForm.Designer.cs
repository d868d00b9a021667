namespace norlenia
{
    partial class JdForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing) _httpClient.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JdForm));
            JdConfirmBtn = new System.Windows.Forms.Button();
            CatBox = new System.Windows.Forms.ComboBox();
            BrandComboBox = new System.Windows.Forms.ComboBox();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            code = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            price = new System.Windows.Forms.TextBox();
            goodsSourceCombox = new System.Windows.Forms.ComboBox();
            label5 = new System.Windows.Forms.Label();
            watermark = new System.Windows.Forms.ComboBox();
            label6 = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // JdConfirmBtn
            // 
            JdConfirmBtn.Font = new System.Drawing.Font("Microsoft YaHei UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            JdConfirmBtn.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            JdConfirmBtn.Location = new System.Drawing.Point(284, 566);
            JdConfirmBtn.Name = "JdConfirmBtn";
            JdConfirmBtn.Size = new System.Drawing.Size(150, 59);
            JdConfirmBtn.TabIndex = 0;
            JdConfirmBtn.Text = "确定";
            JdConfirmBtn.UseVisualStyleBackColor = true;
            JdConfirmBtn.Click += JdConfirmBtn_ClickAsync;
            // 
            // CatBox
            // 
            CatBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            CatBox.DropDownHeight = 340;
            CatBox.Font = new System.Drawing.Font("Microsoft YaHei UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            CatBox.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            CatBox.FormattingEnabled = true;
            CatBox.IntegralHeight = false;
            CatBox.ItemHeight = 35;
            CatBox.Location = new System.Drawing.Point(284, 120);
            CatBox.Name = "CatBox";
            CatBox.Size = new System.Drawing.Size(363, 43);
            CatBox.TabIndex = 1;
            CatBox.TextUpdate += CatBox_TextUpdate;
            CatBox.TextChanged += CatBox_TextChanged;
            // 
            // BrandComboBox
            // 
            BrandComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            BrandComboBox.DropDownHeight = 340;
            BrandComboBox.Font = new System.Drawing.Font("Microsoft YaHei UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            BrandComboBox.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            BrandComboBox.FormattingEnabled = true;
            BrandComboBox.IntegralHeight = false;
            BrandComboBox.ItemHeight = 35;
            BrandComboBox.Location = new System.Drawing.Point(284, 210);
            BrandComboBox.Name = "BrandComboBox";
            BrandComboBox.Size = new System.Drawing.Size(363, 43);
            BrandComboBox.TabIndex = 4;
            BrandComboBox.TextUpdate += BrandComboBox_TextUpdate;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Microsoft YaHei UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            label1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            label1.Location = new System.Drawing.Point(207, 127);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(69, 35);
            label1.TabIndex = 5;
            label1.Text = "品目";
            label1.Click += label1_Click;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Microsoft YaHei UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            label2.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            label2.Location = new System.Drawing.Point(207, 214);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(69, 35);
            label2.TabIndex = 6;
            label2.Text = "品牌";
            // 
            // code
            // 
            code.Font = new System.Drawing.Font("Microsoft YaHei UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            code.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            code.Location = new System.Drawing.Point(284, 301);
            code.Name = "code";
            code.Size = new System.Drawing.Size(363, 41);
            code.TabIndex = 7;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("Microsoft YaHei UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            label3.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            label3.Location = new System.Drawing.Point(202, 304);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(69, 35);
            label3.TabIndex = 8;
            label3.Text = "型号";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new System.Drawing.Font("Microsoft YaHei UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            label4.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            label4.Location = new System.Drawing.Point(171, 391);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(96, 35);
            label4.TabIndex = 10;
            label4.Text = "市场价";
            // 
            // price
            // 
            price.Font = new System.Drawing.Font("Microsoft YaHei UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            price.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            price.Location = new System.Drawing.Point(284, 388);
            price.Name = "price";
            price.Size = new System.Drawing.Size(363, 41);
            price.TabIndex = 9;
            // 
            // goodsSourceCombox
            // 
            goodsSourceCombox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            goodsSourceCombox.DropDownHeight = 340;
            goodsSourceCombox.Font = new System.Drawing.Font("Microsoft YaHei UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            goodsSourceCombox.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            goodsSourceCombox.FormattingEnabled = true;
            goodsSourceCombox.IntegralHeight = false;
            goodsSourceCombox.ItemHeight = 35;
            goodsSourceCombox.Location = new System.Drawing.Point(284, 42);
            goodsSourceCombox.Name = "goodsSourceCombox";
            goodsSourceCombox.Size = new System.Drawing.Size(363, 43);
            goodsSourceCombox.TabIndex = 11;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new System.Drawing.Font("Microsoft YaHei UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            label5.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            label5.Location = new System.Drawing.Point(207, 49);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(69, 35);
            label5.TabIndex = 12;
            label5.Text = "协议";
            // 
            // watermark
            // 
            watermark.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            watermark.DropDownHeight = 340;
            watermark.Font = new System.Drawing.Font("Microsoft YaHei UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            watermark.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            watermark.FormattingEnabled = true;
            watermark.IntegralHeight = false;
            watermark.ItemHeight = 35;
            watermark.Items.AddRange(new object[] { "否", "是" });
            watermark.Location = new System.Drawing.Point(277, 475);
            watermark.Name = "watermark";
            watermark.Size = new System.Drawing.Size(363, 43);
            watermark.TabIndex = 16;
            watermark.Text = "否";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Font = new System.Drawing.Font("Microsoft YaHei UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            label6.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            label6.Location = new System.Drawing.Point(54, 476);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(222, 35);
            label6.TabIndex = 15;
            label6.Text = "处理图片(去水印)";
            // 
            // JdForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(14F, 31F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.ButtonHighlight;
            ClientSize = new System.Drawing.Size(812, 663);
            Controls.Add(watermark);
            Controls.Add(label6);
            Controls.Add(goodsSourceCombox);
            Controls.Add(label5);
            Controls.Add(BrandComboBox);
            Controls.Add(CatBox);
            Controls.Add(label4);
            Controls.Add(price);
            Controls.Add(label3);
            Controls.Add(code);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(JdConfirmBtn);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "JdForm";
            Text = "JdForm";
            Load += JdForm_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.Button JdConfirmBtn;
        private System.Windows.Forms.ComboBox CatBox;
        private System.Windows.Forms.ComboBox BrandComboBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox code;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox price;
        private System.Windows.Forms.ComboBox goodsSourceCombox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox watermark;
        private System.Windows.Forms.Label label6;
    }
}
