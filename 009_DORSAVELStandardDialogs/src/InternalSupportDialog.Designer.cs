namespace DORSAVEL.StandardDialogs
{
    partial class InternalSupportDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            m_LabelEurope = new System.Windows.Forms.Label();
            m_LabelKorea = new System.Windows.Forms.Label();
            m_LabelJapan = new System.Windows.Forms.Label();
            m_LabelChina = new System.Windows.Forms.Label();
            m_LabelFrBeLux = new System.Windows.Forms.Label();
            m_LabelIndia = new System.Windows.Forms.Label();
            m_LabelUSA = new System.Windows.Forms.Label();
            m_LabelPhoneIndia = new System.Windows.Forms.Label();
            m_LinkLabelIndia = new System.Windows.Forms.Label();
            m_LabelPhoneKorea = new System.Windows.Forms.Label();
            m_LabelPhoneJapan = new System.Windows.Forms.Label();
            m_LabelPhoneUSA = new System.Windows.Forms.Label();
            m_LabelPhoneFrBeLux = new System.Windows.Forms.Label();
            m_LabelPhoneEurope = new System.Windows.Forms.Label();
            m_LabelPhoneChina = new System.Windows.Forms.Label();
            m_LinkLabelEurope = new System.Windows.Forms.Label();
            m_LinkLabelFrBeLux = new System.Windows.Forms.Label();
            m_LinkLabelUSA = new System.Windows.Forms.Label();
            m_LinkLabelJapan = new System.Windows.Forms.Label();
            m_LinkLabelKorea = new System.Windows.Forms.Label();
            m_LinkLabelChina = new System.Windows.Forms.Label();
            m_CustomerText = new Dialogs.ExtendedRichTextBox();
            m_LabelCustomerSpecificSupport = new System.Windows.Forms.Label();
            m_labelMoreInformation = new System.Windows.Forms.Label();
            m_labelURL = new System.Windows.Forms.Label();
            m_LabelBrazil = new System.Windows.Forms.Label();
            m_LabelPhoneBrazil = new System.Windows.Forms.Label();
            m_LinkLabelBrazil = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // m_LabelEurope
            // 
            m_LabelEurope.AutoSize = true;
            m_LabelEurope.BackColor = System.Drawing.Color.Transparent;
            m_LabelEurope.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_LabelEurope.ForeColor = System.Drawing.Color.White;
            m_LabelEurope.Location = new System.Drawing.Point(23, 160);
            m_LabelEurope.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            m_LabelEurope.Name = "m_LabelEurope";
            m_LabelEurope.Size = new System.Drawing.Size(144, 32);
            m_LabelEurope.TabIndex = 3;
            m_LabelEurope.Text = "Europe (except France,\r\nBelgium, Luxembourg):";
            // 
            // m_LabelKorea
            // 
            m_LabelKorea.AutoSize = true;
            m_LabelKorea.BackColor = System.Drawing.Color.Transparent;
            m_LabelKorea.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_LabelKorea.ForeColor = System.Drawing.Color.White;
            m_LabelKorea.Location = new System.Drawing.Point(23, 324);
            m_LabelKorea.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            m_LabelKorea.Name = "m_LabelKorea";
            m_LabelKorea.Size = new System.Drawing.Size(46, 16);
            m_LabelKorea.TabIndex = 6;
            m_LabelKorea.Text = "Korea:";
            // 
            // m_LabelJapan
            // 
            m_LabelJapan.AutoSize = true;
            m_LabelJapan.BackColor = System.Drawing.Color.Transparent;
            m_LabelJapan.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_LabelJapan.ForeColor = System.Drawing.Color.White;
            m_LabelJapan.Location = new System.Drawing.Point(23, 280);
            m_LabelJapan.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            m_LabelJapan.Name = "m_LabelJapan";
            m_LabelJapan.Size = new System.Drawing.Size(46, 16);
            m_LabelJapan.TabIndex = 7;
            m_LabelJapan.Text = "Japan:";
            // 
            // m_LabelChina
            // 
            m_LabelChina.AutoSize = true;
            m_LabelChina.BackColor = System.Drawing.Color.Transparent;
            m_LabelChina.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_LabelChina.ForeColor = System.Drawing.Color.White;
            m_LabelChina.Location = new System.Drawing.Point(23, 366);
            m_LabelChina.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            m_LabelChina.Name = "m_LabelChina";
            m_LabelChina.Size = new System.Drawing.Size(45, 16);
            m_LabelChina.TabIndex = 10;
            m_LabelChina.Text = "China:";
            // 
            // m_LabelFrBeLux
            // 
            m_LabelFrBeLux.AutoSize = true;
            m_LabelFrBeLux.BackColor = System.Drawing.Color.Transparent;
            m_LabelFrBeLux.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_LabelFrBeLux.ForeColor = System.Drawing.Color.White;
            m_LabelFrBeLux.Location = new System.Drawing.Point(23, 200);
            m_LabelFrBeLux.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            m_LabelFrBeLux.Name = "m_LabelFrBeLux";
            m_LabelFrBeLux.Size = new System.Drawing.Size(186, 16);
            m_LabelFrBeLux.TabIndex = 11;
            m_LabelFrBeLux.Text = "France, Belgium, Luxembourg:";
            // 
            // m_LabelIndia
            // 
            m_LabelIndia.AutoSize = true;
            m_LabelIndia.BackColor = System.Drawing.Color.Transparent;
            m_LabelIndia.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_LabelIndia.ForeColor = System.Drawing.Color.White;
            m_LabelIndia.Location = new System.Drawing.Point(23, 406);
            m_LabelIndia.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            m_LabelIndia.Name = "m_LabelIndia";
            m_LabelIndia.Size = new System.Drawing.Size(39, 16);
            m_LabelIndia.TabIndex = 46;
            m_LabelIndia.Text = "India:";
            // 
            // m_LabelUSA
            // 
            m_LabelUSA.AutoSize = true;
            m_LabelUSA.BackColor = System.Drawing.Color.Transparent;
            m_LabelUSA.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_LabelUSA.ForeColor = System.Drawing.Color.White;
            m_LabelUSA.Location = new System.Drawing.Point(23, 240);
            m_LabelUSA.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            m_LabelUSA.Name = "m_LabelUSA";
            m_LabelUSA.Size = new System.Drawing.Size(39, 16);
            m_LabelUSA.TabIndex = 50;
            m_LabelUSA.Text = "USA:";
            // 
            // m_LabelPhoneIndia
            // 
            m_LabelPhoneIndia.BackColor = System.Drawing.Color.Transparent;
            m_LabelPhoneIndia.Cursor = System.Windows.Forms.Cursors.Default;
            m_LabelPhoneIndia.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_LabelPhoneIndia.ForeColor = System.Drawing.Color.White;
            m_LabelPhoneIndia.Location = new System.Drawing.Point(220, 406);
            m_LabelPhoneIndia.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            m_LabelPhoneIndia.Name = "m_LabelPhoneIndia";
            m_LabelPhoneIndia.Size = new System.Drawing.Size(180, 16);
            m_LabelPhoneIndia.TabIndex = 48;
            m_LabelPhoneIndia.Text = "Dummy";
            m_LabelPhoneIndia.MouseLeave += EMailMouseLeave;
            // 
            // m_LinkLabelIndia
            // 
            m_LinkLabelIndia.BackColor = System.Drawing.Color.Transparent;
            m_LinkLabelIndia.Cursor = System.Windows.Forms.Cursors.Hand;
            m_LinkLabelIndia.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_LinkLabelIndia.ForeColor = System.Drawing.Color.White;
            m_LinkLabelIndia.Location = new System.Drawing.Point(220, 422);
            m_LinkLabelIndia.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            m_LinkLabelIndia.Name = "m_LinkLabelIndia";
            m_LinkLabelIndia.Size = new System.Drawing.Size(180, 16);
            m_LinkLabelIndia.TabIndex = 47;
            m_LinkLabelIndia.Text = "Dummy";
            m_LinkLabelIndia.MouseEnter += EMailMouseEnter;
            m_LinkLabelIndia.MouseLeave += EMailMouseLeave;
            m_LinkLabelIndia.MouseUp += EMailLinkLabelClicked;
            // 
            // m_LabelPhoneKorea
            // 
            m_LabelPhoneKorea.BackColor = System.Drawing.Color.Transparent;
            m_LabelPhoneKorea.Cursor = System.Windows.Forms.Cursors.Default;
            m_LabelPhoneKorea.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_LabelPhoneKorea.ForeColor = System.Drawing.Color.White;
            m_LabelPhoneKorea.Location = new System.Drawing.Point(220, 324);
            m_LabelPhoneKorea.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            m_LabelPhoneKorea.Name = "m_LabelPhoneKorea";
            m_LabelPhoneKorea.Size = new System.Drawing.Size(180, 16);
            m_LabelPhoneKorea.TabIndex = 43;
            m_LabelPhoneKorea.Text = "Dummy";
            m_LabelPhoneKorea.MouseLeave += EMailMouseLeave;
            // 
            // m_LabelPhoneJapan
            // 
            m_LabelPhoneJapan.BackColor = System.Drawing.Color.Transparent;
            m_LabelPhoneJapan.Cursor = System.Windows.Forms.Cursors.Default;
            m_LabelPhoneJapan.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_LabelPhoneJapan.ForeColor = System.Drawing.Color.White;
            m_LabelPhoneJapan.Location = new System.Drawing.Point(220, 280);
            m_LabelPhoneJapan.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            m_LabelPhoneJapan.Name = "m_LabelPhoneJapan";
            m_LabelPhoneJapan.Size = new System.Drawing.Size(180, 16);
            m_LabelPhoneJapan.TabIndex = 42;
            m_LabelPhoneJapan.Text = "Dummy";
            m_LabelPhoneJapan.MouseLeave += EMailMouseLeave;
            // 
            // m_LabelPhoneUSA
            // 
            m_LabelPhoneUSA.BackColor = System.Drawing.Color.Transparent;
            m_LabelPhoneUSA.Cursor = System.Windows.Forms.Cursors.Default;
            m_LabelPhoneUSA.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_LabelPhoneUSA.ForeColor = System.Drawing.Color.White;
            m_LabelPhoneUSA.Location = new System.Drawing.Point(220, 240);
            m_LabelPhoneUSA.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            m_LabelPhoneUSA.Name = "m_LabelPhoneUSA";
            m_LabelPhoneUSA.Size = new System.Drawing.Size(180, 16);
            m_LabelPhoneUSA.TabIndex = 41;
            m_LabelPhoneUSA.Text = "Dummy";
            m_LabelPhoneUSA.MouseLeave += EMailMouseLeave;
            // 
            // m_LabelPhoneFrBeLux
            // 
            m_LabelPhoneFrBeLux.BackColor = System.Drawing.Color.Transparent;
            m_LabelPhoneFrBeLux.Cursor = System.Windows.Forms.Cursors.Default;
            m_LabelPhoneFrBeLux.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_LabelPhoneFrBeLux.ForeColor = System.Drawing.Color.White;
            m_LabelPhoneFrBeLux.Location = new System.Drawing.Point(220, 200);
            m_LabelPhoneFrBeLux.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            m_LabelPhoneFrBeLux.Name = "m_LabelPhoneFrBeLux";
            m_LabelPhoneFrBeLux.Size = new System.Drawing.Size(180, 16);
            m_LabelPhoneFrBeLux.TabIndex = 39;
            m_LabelPhoneFrBeLux.Text = "Dummy";
            m_LabelPhoneFrBeLux.MouseLeave += EMailMouseLeave;
            // 
            // m_LabelPhoneEurope
            // 
            m_LabelPhoneEurope.BackColor = System.Drawing.Color.Transparent;
            m_LabelPhoneEurope.Cursor = System.Windows.Forms.Cursors.Default;
            m_LabelPhoneEurope.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_LabelPhoneEurope.ForeColor = System.Drawing.Color.White;
            m_LabelPhoneEurope.Location = new System.Drawing.Point(220, 160);
            m_LabelPhoneEurope.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            m_LabelPhoneEurope.Name = "m_LabelPhoneEurope";
            m_LabelPhoneEurope.Size = new System.Drawing.Size(180, 16);
            m_LabelPhoneEurope.TabIndex = 38;
            m_LabelPhoneEurope.Text = "Dummy";
            m_LabelPhoneEurope.MouseLeave += EMailMouseLeave;
            // 
            // m_LabelPhoneChina
            // 
            m_LabelPhoneChina.BackColor = System.Drawing.Color.Transparent;
            m_LabelPhoneChina.Cursor = System.Windows.Forms.Cursors.Default;
            m_LabelPhoneChina.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_LabelPhoneChina.ForeColor = System.Drawing.Color.White;
            m_LabelPhoneChina.Location = new System.Drawing.Point(220, 366);
            m_LabelPhoneChina.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            m_LabelPhoneChina.Name = "m_LabelPhoneChina";
            m_LabelPhoneChina.Size = new System.Drawing.Size(180, 16);
            m_LabelPhoneChina.TabIndex = 37;
            m_LabelPhoneChina.Text = "Dummy";
            m_LabelPhoneChina.MouseLeave += EMailMouseLeave;
            // 
            // m_LinkLabelEurope
            // 
            m_LinkLabelEurope.BackColor = System.Drawing.Color.Transparent;
            m_LinkLabelEurope.Cursor = System.Windows.Forms.Cursors.Hand;
            m_LinkLabelEurope.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_LinkLabelEurope.ForeColor = System.Drawing.Color.White;
            m_LinkLabelEurope.Location = new System.Drawing.Point(220, 176);
            m_LinkLabelEurope.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            m_LinkLabelEurope.Name = "m_LinkLabelEurope";
            m_LinkLabelEurope.Size = new System.Drawing.Size(180, 16);
            m_LinkLabelEurope.TabIndex = 36;
            m_LinkLabelEurope.Text = "Dummy";
            m_LinkLabelEurope.MouseEnter += EMailMouseEnter;
            m_LinkLabelEurope.MouseLeave += EMailMouseLeave;
            m_LinkLabelEurope.MouseUp += EMailLinkLabelClicked;
            // 
            // m_LinkLabelFrBeLux
            // 
            m_LinkLabelFrBeLux.BackColor = System.Drawing.Color.Transparent;
            m_LinkLabelFrBeLux.Cursor = System.Windows.Forms.Cursors.Hand;
            m_LinkLabelFrBeLux.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_LinkLabelFrBeLux.ForeColor = System.Drawing.Color.White;
            m_LinkLabelFrBeLux.Location = new System.Drawing.Point(220, 216);
            m_LinkLabelFrBeLux.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            m_LinkLabelFrBeLux.Name = "m_LinkLabelFrBeLux";
            m_LinkLabelFrBeLux.Size = new System.Drawing.Size(180, 16);
            m_LinkLabelFrBeLux.TabIndex = 35;
            m_LinkLabelFrBeLux.Text = "Dummy";
            m_LinkLabelFrBeLux.MouseEnter += EMailMouseEnter;
            m_LinkLabelFrBeLux.MouseLeave += EMailMouseLeave;
            m_LinkLabelFrBeLux.MouseUp += EMailLinkLabelClicked;
            // 
            // m_LinkLabelUSA
            // 
            m_LinkLabelUSA.BackColor = System.Drawing.Color.Transparent;
            m_LinkLabelUSA.Cursor = System.Windows.Forms.Cursors.Hand;
            m_LinkLabelUSA.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_LinkLabelUSA.ForeColor = System.Drawing.Color.White;
            m_LinkLabelUSA.Location = new System.Drawing.Point(220, 256);
            m_LinkLabelUSA.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            m_LinkLabelUSA.Name = "m_LinkLabelUSA";
            m_LinkLabelUSA.Size = new System.Drawing.Size(180, 16);
            m_LinkLabelUSA.TabIndex = 33;
            m_LinkLabelUSA.Text = "Dummy";
            m_LinkLabelUSA.MouseEnter += EMailMouseEnter;
            m_LinkLabelUSA.MouseLeave += EMailMouseLeave;
            m_LinkLabelUSA.MouseUp += EMailLinkLabelClicked;
            // 
            // m_LinkLabelJapan
            // 
            m_LinkLabelJapan.BackColor = System.Drawing.Color.Transparent;
            m_LinkLabelJapan.Cursor = System.Windows.Forms.Cursors.Hand;
            m_LinkLabelJapan.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_LinkLabelJapan.ForeColor = System.Drawing.Color.White;
            m_LinkLabelJapan.Location = new System.Drawing.Point(220, 296);
            m_LinkLabelJapan.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            m_LinkLabelJapan.Name = "m_LinkLabelJapan";
            m_LinkLabelJapan.Size = new System.Drawing.Size(180, 16);
            m_LinkLabelJapan.TabIndex = 32;
            m_LinkLabelJapan.Text = "Dummy";
            m_LinkLabelJapan.MouseEnter += EMailMouseEnter;
            m_LinkLabelJapan.MouseLeave += EMailMouseLeave;
            m_LinkLabelJapan.MouseUp += EMailLinkLabelClicked;
            // 
            // m_LinkLabelKorea
            // 
            m_LinkLabelKorea.BackColor = System.Drawing.Color.Transparent;
            m_LinkLabelKorea.Cursor = System.Windows.Forms.Cursors.Hand;
            m_LinkLabelKorea.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_LinkLabelKorea.ForeColor = System.Drawing.Color.White;
            m_LinkLabelKorea.Location = new System.Drawing.Point(220, 338);
            m_LinkLabelKorea.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            m_LinkLabelKorea.Name = "m_LinkLabelKorea";
            m_LinkLabelKorea.Size = new System.Drawing.Size(180, 16);
            m_LinkLabelKorea.TabIndex = 31;
            m_LinkLabelKorea.Text = "Dummy";
            m_LinkLabelKorea.MouseEnter += EMailMouseEnter;
            m_LinkLabelKorea.MouseLeave += EMailMouseLeave;
            m_LinkLabelKorea.MouseUp += EMailLinkLabelClicked;
            // 
            // m_LinkLabelChina
            // 
            m_LinkLabelChina.BackColor = System.Drawing.Color.Transparent;
            m_LinkLabelChina.Cursor = System.Windows.Forms.Cursors.Hand;
            m_LinkLabelChina.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_LinkLabelChina.ForeColor = System.Drawing.Color.White;
            m_LinkLabelChina.Location = new System.Drawing.Point(220, 382);
            m_LinkLabelChina.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            m_LinkLabelChina.Name = "m_LinkLabelChina";
            m_LinkLabelChina.Size = new System.Drawing.Size(180, 16);
            m_LinkLabelChina.TabIndex = 30;
            m_LinkLabelChina.Text = "Dummy";
            m_LinkLabelChina.MouseEnter += EMailMouseEnter;
            m_LinkLabelChina.MouseLeave += EMailMouseLeave;
            m_LinkLabelChina.MouseUp += EMailLinkLabelClicked;
            // 
            // m_CustomerText
            // 
            m_CustomerText.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            m_CustomerText.BackColor = System.Drawing.Color.White;
            m_CustomerText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            m_CustomerText.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_CustomerText.ForeColor = System.Drawing.Color.Blue;
            m_CustomerText.Location = new System.Drawing.Point(9, 561);
            m_CustomerText.Name = "m_CustomerText";
            m_CustomerText.ReadOnly = true;
            m_CustomerText.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            m_CustomerText.Size = new System.Drawing.Size(391, 84);
            m_CustomerText.TabIndex = 52;
            m_CustomerText.TabStop = false;
            m_CustomerText.Text = "";
            // 
            // m_LabelCustomerSpecificSupport
            // 
            m_LabelCustomerSpecificSupport.AutoSize = true;
            m_LabelCustomerSpecificSupport.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_LabelCustomerSpecificSupport.Location = new System.Drawing.Point(7, 542);
            m_LabelCustomerSpecificSupport.Name = "m_LabelCustomerSpecificSupport";
            m_LabelCustomerSpecificSupport.Size = new System.Drawing.Size(163, 16);
            m_LabelCustomerSpecificSupport.TabIndex = 53;
            m_LabelCustomerSpecificSupport.Text = "Customer Specific Support";
            // 
            // m_labelMoreInformation
            // 
            m_labelMoreInformation.AutoSize = true;
            m_labelMoreInformation.BackColor = System.Drawing.Color.Transparent;
            m_labelMoreInformation.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_labelMoreInformation.ForeColor = System.Drawing.Color.White;
            m_labelMoreInformation.Location = new System.Drawing.Point(23, 494);
            m_labelMoreInformation.Name = "m_labelMoreInformation";
            m_labelMoreInformation.Size = new System.Drawing.Size(146, 16);
            m_labelMoreInformation.TabIndex = 54;
            m_labelMoreInformation.Text = "More information online:";
            // 
            // m_labelURL
            // 
            m_labelURL.AutoSize = true;
            m_labelURL.BackColor = System.Drawing.Color.Transparent;
            m_labelURL.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_labelURL.ForeColor = System.Drawing.Color.White;
            m_labelURL.Location = new System.Drawing.Point(220, 494);
            m_labelURL.Name = "m_labelURL";
            m_labelURL.Size = new System.Drawing.Size(141, 16);
            m_labelURL.TabIndex = 55;
            m_labelURL.Text = "www.support-hotlines.example/hotlines";
            m_labelURL.Click += Label1_Click;
            m_labelURL.MouseEnter += LabelSupportWebPage_MouseEnter;
            m_labelURL.MouseLeave += LabelSupportWebPage_MouseLeave;
            // 
            // m_LabelBrazil
            // 
            m_LabelBrazil.AutoSize = true;
            m_LabelBrazil.BackColor = System.Drawing.Color.Transparent;
            m_LabelBrazil.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_LabelBrazil.ForeColor = System.Drawing.Color.White;
            m_LabelBrazil.Location = new System.Drawing.Point(23, 446);
            m_LabelBrazil.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            m_LabelBrazil.Name = "m_LabelBrazil";
            m_LabelBrazil.Size = new System.Drawing.Size(45, 16);
            m_LabelBrazil.TabIndex = 56;
            m_LabelBrazil.Text = "Brazil:";
            // 
            // m_LabelPhoneBrazil
            // 
            m_LabelPhoneBrazil.BackColor = System.Drawing.Color.Transparent;
            m_LabelPhoneBrazil.Cursor = System.Windows.Forms.Cursors.Default;
            m_LabelPhoneBrazil.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_LabelPhoneBrazil.ForeColor = System.Drawing.Color.White;
            m_LabelPhoneBrazil.Location = new System.Drawing.Point(220, 446);
            m_LabelPhoneBrazil.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            m_LabelPhoneBrazil.Name = "m_LabelPhoneBrazil";
            m_LabelPhoneBrazil.Size = new System.Drawing.Size(180, 16);
            m_LabelPhoneBrazil.TabIndex = 57;
            m_LabelPhoneBrazil.Text = "Dummy";
            // 
            // m_LinkLabelBrazil
            // 
            m_LinkLabelBrazil.BackColor = System.Drawing.Color.Transparent;
            m_LinkLabelBrazil.Cursor = System.Windows.Forms.Cursors.Hand;
            m_LinkLabelBrazil.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_LinkLabelBrazil.ForeColor = System.Drawing.Color.White;
            m_LinkLabelBrazil.Location = new System.Drawing.Point(220, 462);
            m_LinkLabelBrazil.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            m_LinkLabelBrazil.Name = "m_LinkLabelBrazil";
            m_LinkLabelBrazil.Size = new System.Drawing.Size(180, 16);
            m_LinkLabelBrazil.TabIndex = 58;
            m_LinkLabelBrazil.Text = "Dummy";
            m_LinkLabelBrazil.MouseEnter += EMailMouseEnter;
            m_LinkLabelBrazil.MouseLeave += EMailMouseLeave;
            m_LinkLabelBrazil.MouseUp += EMailLinkLabelClicked;
            // 
            // InternalSupportDialog
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            BackColor = System.Drawing.SystemColors.Window;
            BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            ClientSize = new System.Drawing.Size(408, 654);
            Controls.Add(m_LinkLabelBrazil);
            Controls.Add(m_LabelPhoneBrazil);
            Controls.Add(m_LabelBrazil);
            Controls.Add(m_labelURL);
            Controls.Add(m_labelMoreInformation);
            Controls.Add(m_LabelCustomerSpecificSupport);
            Controls.Add(m_CustomerText);
            Controls.Add(m_LabelUSA);
            Controls.Add(m_LabelJapan);
            Controls.Add(m_LabelIndia);
            Controls.Add(m_LabelFrBeLux);
            Controls.Add(m_LabelChina);
            Controls.Add(m_LabelKorea);
            Controls.Add(m_LabelEurope);
            Controls.Add(m_LabelPhoneIndia);
            Controls.Add(m_LinkLabelIndia);
            Controls.Add(m_LabelPhoneKorea);
            Controls.Add(m_LabelPhoneJapan);
            Controls.Add(m_LabelPhoneUSA);
            Controls.Add(m_LabelPhoneFrBeLux);
            Controls.Add(m_LabelPhoneEurope);
            Controls.Add(m_LabelPhoneChina);
            Controls.Add(m_LinkLabelEurope);
            Controls.Add(m_LinkLabelFrBeLux);
            Controls.Add(m_LinkLabelUSA);
            Controls.Add(m_LinkLabelJapan);
            Controls.Add(m_LinkLabelKorea);
            Controls.Add(m_LinkLabelChina);
            DoubleBuffered = true;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            KeyPreview = true;
            Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "InternalSupportDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Support";
            KeyDown += InternalSupportDialog_KeyDown;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label m_LabelEurope;

        private System.Windows.Forms.Label m_LabelKorea;

        private System.Windows.Forms.Label m_LabelJapan;

        private System.Windows.Forms.Label m_LabelChina;

        private System.Windows.Forms.Label m_LabelFrBeLux;

        private System.Windows.Forms.Label m_LabelIndia;

        private System.Windows.Forms.Label m_LinkLabelChina;

        private System.Windows.Forms.Label m_LinkLabelKorea;

        private System.Windows.Forms.Label m_LinkLabelJapan;

        private System.Windows.Forms.Label m_LinkLabelUSA;

        private System.Windows.Forms.Label m_LinkLabelFrBeLux;

        private System.Windows.Forms.Label m_LinkLabelEurope;

        private System.Windows.Forms.Label m_LabelPhoneChina;

        private System.Windows.Forms.Label m_LabelPhoneEurope;

        private System.Windows.Forms.Label m_LabelPhoneFrBeLux;

        private System.Windows.Forms.Label m_LabelPhoneUSA;

        private System.Windows.Forms.Label m_LabelPhoneJapan;

        private System.Windows.Forms.Label m_LabelPhoneKorea;

        private System.Windows.Forms.Label m_LabelPhoneIndia;

        private System.Windows.Forms.Label m_LinkLabelIndia;

        private System.Windows.Forms.Label m_LabelUSA;

        private System.Windows.Forms.Label m_LabelCustomerSpecificSupport;

        private Dialogs.ExtendedRichTextBox m_CustomerText;

        private System.Windows.Forms.Label m_labelMoreInformation;

        private System.Windows.Forms.Label m_labelURL;

        private System.Windows.Forms.Label m_LabelBrazil;

        private System.Windows.Forms.Label m_LabelPhoneBrazil;

        private System.Windows.Forms.Label m_LinkLabelBrazil;
    }
}
