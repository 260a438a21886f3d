namespace DRAVEVIO.PCM.CP.ConfigurationWizard.WizardPages
{
    partial class LUT_OrderCodeOfflinePage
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LUT_OrderCodeOfflinePage));
            this.groupBoxOCSOffPFirst = new System.Windows.Forms.GroupBox();
            this.groupBoxOCSOffPSecond = new System.Windows.Forms.GroupBox();
            this.flowPanelOCSOffPSecond = new System.Windows.Forms.FlowLayoutPanel();
            this.tablePanelOCSOffPSecond = new System.Windows.Forms.TableLayoutPanel();
            this.tablePanelOCSOffPFirst = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.descOrderCode_15 = new System.Windows.Forms.Label();
            this.comboOrderCode_15 = new System.Windows.Forms.ComboBox();
            this.descOrderCode_14 = new System.Windows.Forms.Label();
            this.comboOrderCode_14 = new System.Windows.Forms.ComboBox();
            this.descOrderCode_13 = new System.Windows.Forms.Label();
            this.comboOrderCode_13 = new System.Windows.Forms.ComboBox();
            this.descOrderCode_12 = new System.Windows.Forms.Label();
            this.comboOrderCode_12 = new System.Windows.Forms.ComboBox();
            this.descOrderCode_11 = new System.Windows.Forms.Label();
            this.comboOrderCode_11 = new System.Windows.Forms.ComboBox();
            this.descOrderCode_10 = new System.Windows.Forms.Label();
            this.comboOrderCode_10 = new System.Windows.Forms.ComboBox();
            this.descOrderCode_9 = new System.Windows.Forms.Label();
            this.comboOrderCode_9 = new System.Windows.Forms.ComboBox();
            this.descOrderCode_8 = new System.Windows.Forms.Label();
            this.comboOrderCode_8 = new System.Windows.Forms.ComboBox();
            this.descOrderCode_7 = new System.Windows.Forms.Label();
            this.comboOrderCode_7 = new System.Windows.Forms.ComboBox();
            this.descOrderCode_6 = new System.Windows.Forms.Label();
            this.comboOrderCode_6 = new System.Windows.Forms.ComboBox();
            this.descOrderCode_5 = new System.Windows.Forms.Label();
            this.comboOrderCode_5 = new System.Windows.Forms.ComboBox();
            this.descOrderCode_4 = new System.Windows.Forms.Label();
            this.comboOrderCode_4 = new System.Windows.Forms.ComboBox();
            this.descOrderCode_3 = new System.Windows.Forms.Label();
            this.comboOrderCode_3 = new System.Windows.Forms.ComboBox();
            this.descOrderCode_2 = new System.Windows.Forms.Label();
            this.descOrderCode_1 = new System.Windows.Forms.Label();
            this.comboOrderCode_2 = new System.Windows.Forms.ComboBox();
            this.comboOrderCode_1 = new System.Windows.Forms.ComboBox();
            this.nameOrderCode_15 = new System.Windows.Forms.Label();
            this.nameOrderCode_14 = new System.Windows.Forms.Label();
            this.nameOrderCode_13 = new System.Windows.Forms.Label();
            this.nameOrderCode_12 = new System.Windows.Forms.Label();
            this.nameOrderCode_11 = new System.Windows.Forms.Label();
            this.nameOrderCode_10 = new System.Windows.Forms.Label();
            this.nameOrderCode_9 = new System.Windows.Forms.Label();
            this.nameOrderCode_8 = new System.Windows.Forms.Label();
            this.nameOrderCode_7 = new System.Windows.Forms.Label();
            this.nameOrderCode_5 = new System.Windows.Forms.Label();
            this.nameOrderCode_4 = new System.Windows.Forms.Label();
            this.nameOrderCode_3 = new System.Windows.Forms.Label();
            this.nameOrderCode_1 = new System.Windows.Forms.Label();
            this.nameOrderCode_2 = new System.Windows.Forms.Label();
            this.nameOrderCode_6 = new System.Windows.Forms.Label();
            this.nameOrderCode_16 = new System.Windows.Forms.Label();
            this.comboOrderCode_16 = new System.Windows.Forms.ComboBox();
            this.descOrderCode_16 = new System.Windows.Forms.Label();
            this.labelOCSOffPSecond = new System.Windows.Forms.Label();
            this.flowPanelOCSOffPFirst = new System.Windows.Forms.FlowLayoutPanel();
            this.textOrderCode_1 = new System.Windows.Forms.TextBox();
            this._pasteContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.pasteOrderCodeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textOrderCode_2 = new System.Windows.Forms.TextBox();
            this.textOrderCode_3 = new System.Windows.Forms.TextBox();
            this.textOrderCode_4 = new System.Windows.Forms.TextBox();
            this.textOrderCode_5 = new System.Windows.Forms.TextBox();
            this.textOrderCode_6 = new System.Windows.Forms.TextBox();
            this.textOrderCode_7 = new System.Windows.Forms.TextBox();
            this.textOrderCode_8 = new System.Windows.Forms.TextBox();
            this.textOrderCode_9 = new System.Windows.Forms.TextBox();
            this.textOrderCode_10 = new System.Windows.Forms.TextBox();
            this.textOrderCode_11 = new System.Windows.Forms.TextBox();
            this.textOrderCode_12 = new System.Windows.Forms.TextBox();
            this.textOrderCode_13 = new System.Windows.Forms.TextBox();
            this.textOrderCode_14 = new System.Windows.Forms.TextBox();
            this.textOrderCode_15 = new System.Windows.Forms.TextBox();
            this.textOrderCode_16 = new System.Windows.Forms.TextBox();
            this.labelOCSOffPFirst = new System.Windows.Forms.Label();
            this.associatedCPWizardPage.SuspendLayout();
            this.groupBoxOCSOffPSecond.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.flowPanelOCSOffPFirst.SuspendLayout();
            this._pasteContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // associatedCPWizardPage
            // 
            resources.ApplyResources(this.associatedCPWizardPage, "associatedCPWizardPage");
            this.associatedCPWizardPage.Controls.Add(this.groupBox1);
            this.associatedCPWizardPage.StartFocus = this.associatedCPWizardPage;
            this.associatedCPWizardPage.Enter += new System.EventHandler(this.associatedCPWizardPage_Enter);
            this.associatedCPWizardPage.Leave += new System.EventHandler(this.associatedCPWizardPage_Leave);
            // 
            // groupBoxOCSOffPFirst
            // 
            resources.ApplyResources(this.groupBoxOCSOffPFirst, "groupBoxOCSOffPFirst");
            this.groupBoxOCSOffPFirst.Name = "groupBoxOCSOffPFirst";
            this.groupBoxOCSOffPFirst.TabStop = false;
            // 
            // groupBoxOCSOffPSecond
            // 
            resources.ApplyResources(this.groupBoxOCSOffPSecond, "groupBoxOCSOffPSecond");
            this.groupBoxOCSOffPSecond.Controls.Add(this.flowPanelOCSOffPSecond);
            this.groupBoxOCSOffPSecond.Controls.Add(this.tablePanelOCSOffPSecond);
            this.groupBoxOCSOffPSecond.Name = "groupBoxOCSOffPSecond";
            this.groupBoxOCSOffPSecond.TabStop = false;
            // 
            // flowPanelOCSOffPSecond
            // 
            resources.ApplyResources(this.flowPanelOCSOffPSecond, "flowPanelOCSOffPSecond");
            this.flowPanelOCSOffPSecond.Name = "flowPanelOCSOffPSecond";
            // 
            // tablePanelOCSOffPSecond
            // 
            resources.ApplyResources(this.tablePanelOCSOffPSecond, "tablePanelOCSOffPSecond");
            this.tablePanelOCSOffPSecond.Name = "tablePanelOCSOffPSecond";
            // 
            // tablePanelOCSOffPFirst
            // 
            resources.ApplyResources(this.tablePanelOCSOffPFirst, "tablePanelOCSOffPFirst");
            this.tablePanelOCSOffPFirst.Name = "tablePanelOCSOffPFirst";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.labelOCSOffPSecond);
            this.groupBox1.Controls.Add(this.flowPanelOCSOffPFirst);
            this.groupBox1.Controls.Add(this.labelOCSOffPFirst);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.tableLayoutPanel2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            this.groupBox2.UseCompatibleTextRendering = true;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.descOrderCode_15, 2, 14);
            this.tableLayoutPanel2.Controls.Add(this.comboOrderCode_15, 1, 14);
            this.tableLayoutPanel2.Controls.Add(this.descOrderCode_14, 2, 13);
            this.tableLayoutPanel2.Controls.Add(this.comboOrderCode_14, 1, 13);
            this.tableLayoutPanel2.Controls.Add(this.descOrderCode_13, 2, 12);
            this.tableLayoutPanel2.Controls.Add(this.comboOrderCode_13, 1, 12);
            this.tableLayoutPanel2.Controls.Add(this.descOrderCode_12, 2, 11);
            this.tableLayoutPanel2.Controls.Add(this.comboOrderCode_12, 1, 11);
            this.tableLayoutPanel2.Controls.Add(this.descOrderCode_11, 2, 10);
            this.tableLayoutPanel2.Controls.Add(this.comboOrderCode_11, 1, 10);
            this.tableLayoutPanel2.Controls.Add(this.descOrderCode_10, 2, 9);
            this.tableLayoutPanel2.Controls.Add(this.comboOrderCode_10, 1, 9);
            this.tableLayoutPanel2.Controls.Add(this.descOrderCode_9, 2, 8);
            this.tableLayoutPanel2.Controls.Add(this.comboOrderCode_9, 1, 8);
            this.tableLayoutPanel2.Controls.Add(this.descOrderCode_8, 2, 7);
            this.tableLayoutPanel2.Controls.Add(this.comboOrderCode_8, 1, 7);
            this.tableLayoutPanel2.Controls.Add(this.descOrderCode_7, 2, 6);
            this.tableLayoutPanel2.Controls.Add(this.comboOrderCode_7, 1, 6);
            this.tableLayoutPanel2.Controls.Add(this.descOrderCode_6, 2, 5);
            this.tableLayoutPanel2.Controls.Add(this.comboOrderCode_6, 1, 5);
            this.tableLayoutPanel2.Controls.Add(this.descOrderCode_5, 2, 4);
            this.tableLayoutPanel2.Controls.Add(this.comboOrderCode_5, 1, 4);
            this.tableLayoutPanel2.Controls.Add(this.descOrderCode_4, 2, 3);
            this.tableLayoutPanel2.Controls.Add(this.comboOrderCode_4, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.descOrderCode_3, 2, 2);
            this.tableLayoutPanel2.Controls.Add(this.comboOrderCode_3, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.descOrderCode_2, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.descOrderCode_1, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.comboOrderCode_2, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.comboOrderCode_1, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.nameOrderCode_15, 0, 14);
            this.tableLayoutPanel2.Controls.Add(this.nameOrderCode_14, 0, 13);
            this.tableLayoutPanel2.Controls.Add(this.nameOrderCode_13, 0, 12);
            this.tableLayoutPanel2.Controls.Add(this.nameOrderCode_12, 0, 11);
            this.tableLayoutPanel2.Controls.Add(this.nameOrderCode_11, 0, 10);
            this.tableLayoutPanel2.Controls.Add(this.nameOrderCode_10, 0, 9);
            this.tableLayoutPanel2.Controls.Add(this.nameOrderCode_9, 0, 8);
            this.tableLayoutPanel2.Controls.Add(this.nameOrderCode_8, 0, 7);
            this.tableLayoutPanel2.Controls.Add(this.nameOrderCode_7, 0, 6);
            this.tableLayoutPanel2.Controls.Add(this.nameOrderCode_5, 0, 4);
            this.tableLayoutPanel2.Controls.Add(this.nameOrderCode_4, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.nameOrderCode_3, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.nameOrderCode_1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.nameOrderCode_2, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.nameOrderCode_6, 0, 5);
            this.tableLayoutPanel2.Controls.Add(this.nameOrderCode_16, 0, 15);
            this.tableLayoutPanel2.Controls.Add(this.comboOrderCode_16, 1, 15);
            this.tableLayoutPanel2.Controls.Add(this.descOrderCode_16, 2, 15);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // descOrderCode_15
            // 
            resources.ApplyResources(this.descOrderCode_15, "descOrderCode_15");
            this.descOrderCode_15.Name = "descOrderCode_15";
            // 
            // comboOrderCode_15
            // 
            resources.ApplyResources(this.comboOrderCode_15, "comboOrderCode_15");
            this.comboOrderCode_15.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboOrderCode_15.FormattingEnabled = true;
            this.comboOrderCode_15.Name = "comboOrderCode_15";
            this.comboOrderCode_15.SelectedIndexChanged += new System.EventHandler(this.ComboBox_ContentChanged);
            // 
            // descOrderCode_14
            // 
            resources.ApplyResources(this.descOrderCode_14, "descOrderCode_14");
            this.descOrderCode_14.Name = "descOrderCode_14";
            // 
            // comboOrderCode_14
            // 
            resources.ApplyResources(this.comboOrderCode_14, "comboOrderCode_14");
            this.comboOrderCode_14.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboOrderCode_14.FormattingEnabled = true;
            this.comboOrderCode_14.Name = "comboOrderCode_14";
            this.comboOrderCode_14.SelectedIndexChanged += new System.EventHandler(this.ComboBox_ContentChanged);
            // 
            // descOrderCode_13
            // 
            resources.ApplyResources(this.descOrderCode_13, "descOrderCode_13");
            this.descOrderCode_13.Name = "descOrderCode_13";
            // 
            // comboOrderCode_13
            // 
            resources.ApplyResources(this.comboOrderCode_13, "comboOrderCode_13");
            this.comboOrderCode_13.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboOrderCode_13.FormattingEnabled = true;
            this.comboOrderCode_13.Name = "comboOrderCode_13";
            this.comboOrderCode_13.SelectedIndexChanged += new System.EventHandler(this.ComboBox_ContentChanged);
            // 
            // descOrderCode_12
            // 
            resources.ApplyResources(this.descOrderCode_12, "descOrderCode_12");
            this.descOrderCode_12.Name = "descOrderCode_12";
            // 
            // comboOrderCode_12
            // 
            resources.ApplyResources(this.comboOrderCode_12, "comboOrderCode_12");
            this.comboOrderCode_12.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboOrderCode_12.FormattingEnabled = true;
            this.comboOrderCode_12.Name = "comboOrderCode_12";
            this.comboOrderCode_12.SelectedIndexChanged += new System.EventHandler(this.ComboBox_ContentChanged);
            // 
            // descOrderCode_11
            // 
            resources.ApplyResources(this.descOrderCode_11, "descOrderCode_11");
            this.descOrderCode_11.Name = "descOrderCode_11";
            // 
            // comboOrderCode_11
            // 
            resources.ApplyResources(this.comboOrderCode_11, "comboOrderCode_11");
            this.comboOrderCode_11.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboOrderCode_11.FormattingEnabled = true;
            this.comboOrderCode_11.Name = "comboOrderCode_11";
            this.comboOrderCode_11.SelectedIndexChanged += new System.EventHandler(this.ComboBox_ContentChanged);
            // 
            // descOrderCode_10
            // 
            resources.ApplyResources(this.descOrderCode_10, "descOrderCode_10");
            this.descOrderCode_10.Name = "descOrderCode_10";
            // 
            // comboOrderCode_10
            // 
            resources.ApplyResources(this.comboOrderCode_10, "comboOrderCode_10");
            this.comboOrderCode_10.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboOrderCode_10.FormattingEnabled = true;
            this.comboOrderCode_10.Name = "comboOrderCode_10";
            this.comboOrderCode_10.SelectedIndexChanged += new System.EventHandler(this.ComboBox_ContentChanged);
            // 
            // descOrderCode_9
            // 
            resources.ApplyResources(this.descOrderCode_9, "descOrderCode_9");
            this.descOrderCode_9.Name = "descOrderCode_9";
            // 
            // comboOrderCode_9
            // 
            resources.ApplyResources(this.comboOrderCode_9, "comboOrderCode_9");
            this.comboOrderCode_9.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboOrderCode_9.FormattingEnabled = true;
            this.comboOrderCode_9.Name = "comboOrderCode_9";
            this.comboOrderCode_9.SelectedIndexChanged += new System.EventHandler(this.ComboBox_ContentChanged);
            // 
            // descOrderCode_8
            // 
            resources.ApplyResources(this.descOrderCode_8, "descOrderCode_8");
            this.descOrderCode_8.Name = "descOrderCode_8";
            // 
            // comboOrderCode_8
            // 
            resources.ApplyResources(this.comboOrderCode_8, "comboOrderCode_8");
            this.comboOrderCode_8.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboOrderCode_8.FormattingEnabled = true;
            this.comboOrderCode_8.Name = "comboOrderCode_8";
            this.comboOrderCode_8.SelectedIndexChanged += new System.EventHandler(this.ComboBox_ContentChanged);
            // 
            // descOrderCode_7
            // 
            resources.ApplyResources(this.descOrderCode_7, "descOrderCode_7");
            this.descOrderCode_7.Name = "descOrderCode_7";
            // 
            // comboOrderCode_7
            // 
            resources.ApplyResources(this.comboOrderCode_7, "comboOrderCode_7");
            this.comboOrderCode_7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboOrderCode_7.FormattingEnabled = true;
            this.comboOrderCode_7.Name = "comboOrderCode_7";
            this.comboOrderCode_7.SelectedIndexChanged += new System.EventHandler(this.ComboBox_ContentChanged);
            // 
            // descOrderCode_6
            // 
            resources.ApplyResources(this.descOrderCode_6, "descOrderCode_6");
            this.descOrderCode_6.Name = "descOrderCode_6";
            // 
            // comboOrderCode_6
            // 
            resources.ApplyResources(this.comboOrderCode_6, "comboOrderCode_6");
            this.comboOrderCode_6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboOrderCode_6.FormattingEnabled = true;
            this.comboOrderCode_6.Name = "comboOrderCode_6";
            this.comboOrderCode_6.SelectedIndexChanged += new System.EventHandler(this.ComboBox_ContentChanged);
            // 
            // descOrderCode_5
            // 
            resources.ApplyResources(this.descOrderCode_5, "descOrderCode_5");
            this.descOrderCode_5.Name = "descOrderCode_5";
            // 
            // comboOrderCode_5
            // 
            resources.ApplyResources(this.comboOrderCode_5, "comboOrderCode_5");
            this.comboOrderCode_5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboOrderCode_5.FormattingEnabled = true;
            this.comboOrderCode_5.Name = "comboOrderCode_5";
            this.comboOrderCode_5.SelectedIndexChanged += new System.EventHandler(this.ComboBox_ContentChanged);
            // 
            // descOrderCode_4
            // 
            resources.ApplyResources(this.descOrderCode_4, "descOrderCode_4");
            this.descOrderCode_4.Name = "descOrderCode_4";
            // 
            // comboOrderCode_4
            // 
            resources.ApplyResources(this.comboOrderCode_4, "comboOrderCode_4");
            this.comboOrderCode_4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboOrderCode_4.FormattingEnabled = true;
            this.comboOrderCode_4.Name = "comboOrderCode_4";
            this.comboOrderCode_4.SelectedIndexChanged += new System.EventHandler(this.ComboBox_ContentChanged);
            // 
            // descOrderCode_3
            // 
            resources.ApplyResources(this.descOrderCode_3, "descOrderCode_3");
            this.descOrderCode_3.Name = "descOrderCode_3";
            // 
            // comboOrderCode_3
            // 
            resources.ApplyResources(this.comboOrderCode_3, "comboOrderCode_3");
            this.comboOrderCode_3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboOrderCode_3.FormattingEnabled = true;
            this.comboOrderCode_3.Name = "comboOrderCode_3";
            this.comboOrderCode_3.SelectedIndexChanged += new System.EventHandler(this.ComboBox_ContentChanged);
            // 
            // descOrderCode_2
            // 
            resources.ApplyResources(this.descOrderCode_2, "descOrderCode_2");
            this.descOrderCode_2.Name = "descOrderCode_2";
            // 
            // descOrderCode_1
            // 
            resources.ApplyResources(this.descOrderCode_1, "descOrderCode_1");
            this.descOrderCode_1.Name = "descOrderCode_1";
            // 
            // comboOrderCode_2
            // 
            resources.ApplyResources(this.comboOrderCode_2, "comboOrderCode_2");
            this.comboOrderCode_2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboOrderCode_2.FormattingEnabled = true;
            this.comboOrderCode_2.Name = "comboOrderCode_2";
            this.comboOrderCode_2.SelectedIndexChanged += new System.EventHandler(this.ComboBox_ContentChanged);
            // 
            // comboOrderCode_1
            // 
            resources.ApplyResources(this.comboOrderCode_1, "comboOrderCode_1");
            this.comboOrderCode_1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboOrderCode_1.FormattingEnabled = true;
            this.comboOrderCode_1.Name = "comboOrderCode_1";
            this.comboOrderCode_1.SelectedIndexChanged += new System.EventHandler(this.comboOrderCode_1_SelectedIndexChanged);
            // 
            // nameOrderCode_15
            // 
            resources.ApplyResources(this.nameOrderCode_15, "nameOrderCode_15");
            this.nameOrderCode_15.Name = "nameOrderCode_15";
            // 
            // nameOrderCode_14
            // 
            resources.ApplyResources(this.nameOrderCode_14, "nameOrderCode_14");
            this.nameOrderCode_14.Name = "nameOrderCode_14";
            // 
            // nameOrderCode_13
            // 
            resources.ApplyResources(this.nameOrderCode_13, "nameOrderCode_13");
            this.nameOrderCode_13.Name = "nameOrderCode_13";
            // 
            // nameOrderCode_12
            // 
            resources.ApplyResources(this.nameOrderCode_12, "nameOrderCode_12");
            this.nameOrderCode_12.Name = "nameOrderCode_12";
            // 
            // nameOrderCode_11
            // 
            resources.ApplyResources(this.nameOrderCode_11, "nameOrderCode_11");
            this.nameOrderCode_11.Name = "nameOrderCode_11";
            // 
            // nameOrderCode_10
            // 
            resources.ApplyResources(this.nameOrderCode_10, "nameOrderCode_10");
            this.nameOrderCode_10.Name = "nameOrderCode_10";
            // 
            // nameOrderCode_9
            // 
            resources.ApplyResources(this.nameOrderCode_9, "nameOrderCode_9");
            this.nameOrderCode_9.Name = "nameOrderCode_9";
            // 
            // nameOrderCode_8
            // 
            resources.ApplyResources(this.nameOrderCode_8, "nameOrderCode_8");
            this.nameOrderCode_8.Name = "nameOrderCode_8";
            // 
            // nameOrderCode_7
            // 
            resources.ApplyResources(this.nameOrderCode_7, "nameOrderCode_7");
            this.nameOrderCode_7.Name = "nameOrderCode_7";
            // 
            // nameOrderCode_5
            // 
            resources.ApplyResources(this.nameOrderCode_5, "nameOrderCode_5");
            this.nameOrderCode_5.Name = "nameOrderCode_5";
            // 
            // nameOrderCode_4
            // 
            resources.ApplyResources(this.nameOrderCode_4, "nameOrderCode_4");
            this.nameOrderCode_4.Name = "nameOrderCode_4";
            // 
            // nameOrderCode_3
            // 
            resources.ApplyResources(this.nameOrderCode_3, "nameOrderCode_3");
            this.nameOrderCode_3.Name = "nameOrderCode_3";
            // 
            // nameOrderCode_1
            // 
            resources.ApplyResources(this.nameOrderCode_1, "nameOrderCode_1");
            this.nameOrderCode_1.Name = "nameOrderCode_1";
            // 
            // nameOrderCode_2
            // 
            resources.ApplyResources(this.nameOrderCode_2, "nameOrderCode_2");
            this.nameOrderCode_2.Name = "nameOrderCode_2";
            // 
            // nameOrderCode_6
            // 
            resources.ApplyResources(this.nameOrderCode_6, "nameOrderCode_6");
            this.nameOrderCode_6.Name = "nameOrderCode_6";
            // 
            // nameOrderCode_16
            // 
            resources.ApplyResources(this.nameOrderCode_16, "nameOrderCode_16");
            this.nameOrderCode_16.Name = "nameOrderCode_16";
            // 
            // comboOrderCode_16
            // 
            resources.ApplyResources(this.comboOrderCode_16, "comboOrderCode_16");
            this.comboOrderCode_16.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboOrderCode_16.FormattingEnabled = true;
            this.comboOrderCode_16.Name = "comboOrderCode_16";
            this.comboOrderCode_16.SelectedIndexChanged += new System.EventHandler(this.ComboBox_ContentChanged);
            // 
            // descOrderCode_16
            // 
            resources.ApplyResources(this.descOrderCode_16, "descOrderCode_16");
            this.descOrderCode_16.Name = "descOrderCode_16";
            // 
            // labelOCSOffPSecond
            // 
            resources.ApplyResources(this.labelOCSOffPSecond, "labelOCSOffPSecond");
            this.labelOCSOffPSecond.Name = "labelOCSOffPSecond";
            // 
            // flowPanelOCSOffPFirst
            // 
            resources.ApplyResources(this.flowPanelOCSOffPFirst, "flowPanelOCSOffPFirst");
            this.flowPanelOCSOffPFirst.Controls.Add(this.textOrderCode_1);
            this.flowPanelOCSOffPFirst.Controls.Add(this.textOrderCode_2);
            this.flowPanelOCSOffPFirst.Controls.Add(this.textOrderCode_3);
            this.flowPanelOCSOffPFirst.Controls.Add(this.textOrderCode_4);
            this.flowPanelOCSOffPFirst.Controls.Add(this.textOrderCode_5);
            this.flowPanelOCSOffPFirst.Controls.Add(this.textOrderCode_6);
            this.flowPanelOCSOffPFirst.Controls.Add(this.textOrderCode_7);
            this.flowPanelOCSOffPFirst.Controls.Add(this.textOrderCode_8);
            this.flowPanelOCSOffPFirst.Controls.Add(this.textOrderCode_9);
            this.flowPanelOCSOffPFirst.Controls.Add(this.textOrderCode_10);
            this.flowPanelOCSOffPFirst.Controls.Add(this.textOrderCode_11);
            this.flowPanelOCSOffPFirst.Controls.Add(this.textOrderCode_12);
            this.flowPanelOCSOffPFirst.Controls.Add(this.textOrderCode_13);
            this.flowPanelOCSOffPFirst.Controls.Add(this.textOrderCode_14);
            this.flowPanelOCSOffPFirst.Controls.Add(this.textOrderCode_15);
            this.flowPanelOCSOffPFirst.Controls.Add(this.textOrderCode_16);
            this.flowPanelOCSOffPFirst.Name = "flowPanelOCSOffPFirst";
            // 
            // textOrderCode_1
            // 
            resources.ApplyResources(this.textOrderCode_1, "textOrderCode_1");
            this.textOrderCode_1.ContextMenuStrip = this._pasteContextMenu;
            this.textOrderCode_1.Name = "textOrderCode_1";
            this.textOrderCode_1.TextChanged += new System.EventHandler(this.TextBox_ContentChanged);
            this.textOrderCode_1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPressed);
            // 
            // _pasteContextMenu
            // 
            resources.ApplyResources(this._pasteContextMenu, "_pasteContextMenu");
            this._pasteContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pasteOrderCodeToolStripMenuItem});
            this._pasteContextMenu.Name = "_pasteContextMenu";
            // 
            // pasteOrderCodeToolStripMenuItem
            // 
            resources.ApplyResources(this.pasteOrderCodeToolStripMenuItem, "pasteOrderCodeToolStripMenuItem");
            this.pasteOrderCodeToolStripMenuItem.Name = "pasteOrderCodeToolStripMenuItem";
            this.pasteOrderCodeToolStripMenuItem.Click += new System.EventHandler(this.pasteOrderCodeToolStripMenuItem_Click);
            // 
            // textOrderCode_2
            // 
            resources.ApplyResources(this.textOrderCode_2, "textOrderCode_2");
            this.textOrderCode_2.ContextMenuStrip = this._pasteContextMenu;
            this.textOrderCode_2.Name = "textOrderCode_2";
            this.textOrderCode_2.TextChanged += new System.EventHandler(this.TextBox_ContentChanged);
            this.textOrderCode_2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPressed);
            // 
            // textOrderCode_3
            // 
            resources.ApplyResources(this.textOrderCode_3, "textOrderCode_3");
            this.textOrderCode_3.ContextMenuStrip = this._pasteContextMenu;
            this.textOrderCode_3.Name = "textOrderCode_3";
            this.textOrderCode_3.TextChanged += new System.EventHandler(this.TextBox_ContentChanged);
            this.textOrderCode_3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPressed);
            // 
            // textOrderCode_4
            // 
            resources.ApplyResources(this.textOrderCode_4, "textOrderCode_4");
            this.textOrderCode_4.ContextMenuStrip = this._pasteContextMenu;
            this.textOrderCode_4.Name = "textOrderCode_4";
            this.textOrderCode_4.TextChanged += new System.EventHandler(this.TextBox_ContentChanged);
            this.textOrderCode_4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPressed);
            // 
            // textOrderCode_5
            // 
            resources.ApplyResources(this.textOrderCode_5, "textOrderCode_5");
            this.textOrderCode_5.ContextMenuStrip = this._pasteContextMenu;
            this.textOrderCode_5.Name = "textOrderCode_5";
            this.textOrderCode_5.TextChanged += new System.EventHandler(this.TextBox_ContentChanged);
            this.textOrderCode_5.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPressed);
            // 
            // textOrderCode_6
            // 
            resources.ApplyResources(this.textOrderCode_6, "textOrderCode_6");
            this.textOrderCode_6.ContextMenuStrip = this._pasteContextMenu;
            this.textOrderCode_6.Name = "textOrderCode_6";
            this.textOrderCode_6.TextChanged += new System.EventHandler(this.TextBox_ContentChanged);
            this.textOrderCode_6.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPressed);
            // 
            // textOrderCode_7
            // 
            resources.ApplyResources(this.textOrderCode_7, "textOrderCode_7");
            this.textOrderCode_7.ContextMenuStrip = this._pasteContextMenu;
            this.textOrderCode_7.Name = "textOrderCode_7";
            this.textOrderCode_7.TextChanged += new System.EventHandler(this.TextBox_ContentChanged);
            this.textOrderCode_7.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPressed);
            // 
            // textOrderCode_8
            // 
            resources.ApplyResources(this.textOrderCode_8, "textOrderCode_8");
            this.textOrderCode_8.ContextMenuStrip = this._pasteContextMenu;
            this.textOrderCode_8.Name = "textOrderCode_8";
            this.textOrderCode_8.TextChanged += new System.EventHandler(this.TextBox_ContentChanged);
            this.textOrderCode_8.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPressed);
            // 
            // textOrderCode_9
            // 
            resources.ApplyResources(this.textOrderCode_9, "textOrderCode_9");
            this.textOrderCode_9.ContextMenuStrip = this._pasteContextMenu;
            this.textOrderCode_9.Name = "textOrderCode_9";
            this.textOrderCode_9.TextChanged += new System.EventHandler(this.TextBox_ContentChanged);
            this.textOrderCode_9.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPressed);
            // 
            // textOrderCode_10
            // 
            resources.ApplyResources(this.textOrderCode_10, "textOrderCode_10");
            this.textOrderCode_10.ContextMenuStrip = this._pasteContextMenu;
            this.textOrderCode_10.Name = "textOrderCode_10";
            this.textOrderCode_10.TextChanged += new System.EventHandler(this.TextBox_ContentChanged);
            this.textOrderCode_10.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPressed);
            // 
            // textOrderCode_11
            // 
            resources.ApplyResources(this.textOrderCode_11, "textOrderCode_11");
            this.textOrderCode_11.ContextMenuStrip = this._pasteContextMenu;
            this.textOrderCode_11.Name = "textOrderCode_11";
            this.textOrderCode_11.TextChanged += new System.EventHandler(this.TextBox_ContentChanged);
            this.textOrderCode_11.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPressed);
            // 
            // textOrderCode_12
            // 
            resources.ApplyResources(this.textOrderCode_12, "textOrderCode_12");
            this.textOrderCode_12.ContextMenuStrip = this._pasteContextMenu;
            this.textOrderCode_12.Name = "textOrderCode_12";
            this.textOrderCode_12.TextChanged += new System.EventHandler(this.TextBox_ContentChanged);
            this.textOrderCode_12.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPressed);
            // 
            // textOrderCode_13
            // 
            resources.ApplyResources(this.textOrderCode_13, "textOrderCode_13");
            this.textOrderCode_13.ContextMenuStrip = this._pasteContextMenu;
            this.textOrderCode_13.Name = "textOrderCode_13";
            this.textOrderCode_13.TextChanged += new System.EventHandler(this.TextBox_ContentChanged);
            this.textOrderCode_13.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPressed);
            // 
            // textOrderCode_14
            // 
            resources.ApplyResources(this.textOrderCode_14, "textOrderCode_14");
            this.textOrderCode_14.ContextMenuStrip = this._pasteContextMenu;
            this.textOrderCode_14.Name = "textOrderCode_14";
            this.textOrderCode_14.TextChanged += new System.EventHandler(this.TextBox_ContentChanged);
            this.textOrderCode_14.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPressed);
            // 
            // textOrderCode_15
            // 
            resources.ApplyResources(this.textOrderCode_15, "textOrderCode_15");
            this.textOrderCode_15.ContextMenuStrip = this._pasteContextMenu;
            this.textOrderCode_15.Name = "textOrderCode_15";
            this.textOrderCode_15.TextChanged += new System.EventHandler(this.TextBox_ContentChanged);
            this.textOrderCode_15.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPressed);
            // 
            // textOrderCode_16
            // 
            resources.ApplyResources(this.textOrderCode_16, "textOrderCode_16");
            this.textOrderCode_16.ContextMenuStrip = this._pasteContextMenu;
            this.textOrderCode_16.Name = "textOrderCode_16";
            this.textOrderCode_16.TextChanged += new System.EventHandler(this.TextBox_ContentChanged);
            this.textOrderCode_16.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPressed);
            // 
            // labelOCSOffPFirst
            // 
            resources.ApplyResources(this.labelOCSOffPFirst, "labelOCSOffPFirst");
            this.labelOCSOffPFirst.Name = "labelOCSOffPFirst";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "LUT_OrderCodeOfflinePage";
            this.Controls.SetChildIndex(this.associatedCPWizardPage, 0);
            this.associatedCPWizardPage.ResumeLayout(false);
            this.groupBoxOCSOffPSecond.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.flowPanelOCSOffPFirst.ResumeLayout(false);
            this.flowPanelOCSOffPFirst.PerformLayout();
            this._pasteContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxOCSOffPFirst;
        private System.Windows.Forms.GroupBox groupBoxOCSOffPSecond;
        private System.Windows.Forms.FlowLayoutPanel flowPanelOCSOffPSecond;
        private System.Windows.Forms.TableLayoutPanel tablePanelOCSOffPSecond;
        private System.Windows.Forms.TableLayoutPanel tablePanelOCSOffPFirst;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox comboOrderCode_1;
        private System.Windows.Forms.ComboBox comboOrderCode_2;
        private System.Windows.Forms.ComboBox comboOrderCode_3;
        private System.Windows.Forms.ComboBox comboOrderCode_4;
        private System.Windows.Forms.ComboBox comboOrderCode_5;
        private System.Windows.Forms.ComboBox comboOrderCode_6;
        private System.Windows.Forms.ComboBox comboOrderCode_7;
        private System.Windows.Forms.ComboBox comboOrderCode_8;
        private System.Windows.Forms.ComboBox comboOrderCode_9;
        private System.Windows.Forms.ComboBox comboOrderCode_10;
        private System.Windows.Forms.ComboBox comboOrderCode_11;
        private System.Windows.Forms.ComboBox comboOrderCode_12;
        private System.Windows.Forms.ComboBox comboOrderCode_13;
        private System.Windows.Forms.ComboBox comboOrderCode_14;
        private System.Windows.Forms.ComboBox comboOrderCode_15;
        private System.Windows.Forms.ComboBox comboOrderCode_16;
        private System.Windows.Forms.Label descOrderCode_16;
        private System.Windows.Forms.Label descOrderCode_15;
        private System.Windows.Forms.Label descOrderCode_14;
        private System.Windows.Forms.Label descOrderCode_13;
        private System.Windows.Forms.Label descOrderCode_12;
        private System.Windows.Forms.Label descOrderCode_11;
        private System.Windows.Forms.Label descOrderCode_10;
        private System.Windows.Forms.Label descOrderCode_9;
        private System.Windows.Forms.Label descOrderCode_8;
        private System.Windows.Forms.Label descOrderCode_7;
        private System.Windows.Forms.Label descOrderCode_6;
        private System.Windows.Forms.Label descOrderCode_5;
        private System.Windows.Forms.Label descOrderCode_4;
        private System.Windows.Forms.Label descOrderCode_3;
        private System.Windows.Forms.Label descOrderCode_1;
        private System.Windows.Forms.Label descOrderCode_2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label nameOrderCode_16;
        private System.Windows.Forms.Label nameOrderCode_15;
        private System.Windows.Forms.Label nameOrderCode_14;
        private System.Windows.Forms.Label nameOrderCode_13;
        private System.Windows.Forms.Label nameOrderCode_12;
        private System.Windows.Forms.Label nameOrderCode_11;
        private System.Windows.Forms.Label nameOrderCode_10;
        private System.Windows.Forms.Label nameOrderCode_9;
        private System.Windows.Forms.Label nameOrderCode_8;
        private System.Windows.Forms.Label nameOrderCode_7;
        private System.Windows.Forms.Label nameOrderCode_6;
        private System.Windows.Forms.Label nameOrderCode_5;
        private System.Windows.Forms.Label nameOrderCode_4;
        private System.Windows.Forms.Label nameOrderCode_3;
        private System.Windows.Forms.Label nameOrderCode_1;
        private System.Windows.Forms.Label nameOrderCode_2;
        private System.Windows.Forms.Label labelOCSOffPSecond;
        private System.Windows.Forms.FlowLayoutPanel flowPanelOCSOffPFirst;
        private System.Windows.Forms.TextBox textOrderCode_1;
        private System.Windows.Forms.TextBox textOrderCode_2;
        private System.Windows.Forms.TextBox textOrderCode_3;
        private System.Windows.Forms.TextBox textOrderCode_4;
        private System.Windows.Forms.TextBox textOrderCode_5;
        private System.Windows.Forms.TextBox textOrderCode_6;
        private System.Windows.Forms.TextBox textOrderCode_7;
        private System.Windows.Forms.TextBox textOrderCode_8;
        private System.Windows.Forms.TextBox textOrderCode_9;
        private System.Windows.Forms.TextBox textOrderCode_10;
        private System.Windows.Forms.TextBox textOrderCode_11;
        private System.Windows.Forms.TextBox textOrderCode_12;
        private System.Windows.Forms.TextBox textOrderCode_13;
        private System.Windows.Forms.TextBox textOrderCode_14;
        private System.Windows.Forms.TextBox textOrderCode_15;
        private System.Windows.Forms.TextBox textOrderCode_16;
        private System.Windows.Forms.Label labelOCSOffPFirst;
        private System.Windows.Forms.ContextMenuStrip _pasteContextMenu;
        private System.Windows.Forms.ToolStripMenuItem pasteOrderCodeToolStripMenuItem;
    }
}
