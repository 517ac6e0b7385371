using System;
using System.ComponentModel;
using System.Windows.Forms;
using NorlaNor.Windows.Properties;

namespace NorlaNor.Windows.UI.Panels
{
    partial class MainRibbonTab
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private RibbonPanel mainRibbonPanel;
        private RibbonPanel translateRibbonPanel;
        private RibbonButton btnClear;
        private RibbonButton btnSwapLanguages;
        private RibbonButton btnPasteText;
        private RibbonButton btnTranslate;
        private RibbonButton btnShowHistory;
        private RibbonHost ribbonHost;
        private ComboBox selectLanguageFrom;
        private ComboBox selectLanguageTo;
        private Panel panelWithLanguageComboboxes;
        private RibbonButton buttonListenTranslation;
        private RibbonButton buttonListenToSource;
        private RibbonPanel panelListen;
        private RibbonButton buttonLearnTranslation;
        private RibbonButton buttonShowTranslations;
        private RibbonButton btnAccount;
        private RibbonPanel panelLearn;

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

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.translateRibbonPanel = new System.Windows.Forms.RibbonPanel();
            this.ribbonHost = new System.Windows.Forms.RibbonHost();
            this.panelWithLanguageComboboxes = new System.Windows.Forms.Panel();
            this.selectLanguageTo = new System.Windows.Forms.ComboBox();
            this.selectLanguageFrom = new System.Windows.Forms.ComboBox();
            this.btnSwapLanguages = new System.Windows.Forms.RibbonButton();
            this.btnTranslate = new System.Windows.Forms.RibbonButton();
            this.btnShowHistory = new System.Windows.Forms.RibbonButton();
            this.mainRibbonPanel = new System.Windows.Forms.RibbonPanel();
            this.btnClear = new System.Windows.Forms.RibbonButton();
            this.btnPasteText = new System.Windows.Forms.RibbonButton();
            this.panelWithLanguageComboboxes.SuspendLayout();
            this.panelListen = new System.Windows.Forms.RibbonPanel();
            this.panelLearn = new System.Windows.Forms.RibbonPanel();
            this.buttonListenTranslation = new System.Windows.Forms.RibbonButton();
            this.buttonListenToSource = new System.Windows.Forms.RibbonButton();
            this.buttonLearnTranslation = new System.Windows.Forms.RibbonButton();
            this.buttonShowTranslations = new System.Windows.Forms.RibbonButton();
            this.btnAccount = new System.Windows.Forms.RibbonButton();
            // 
            // buttonListenTranslation
            // 
            this.buttonListenTranslation.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.buttonListenTranslation.SmallImage = Resources.volume22;
            this.buttonListenTranslation.Click += new System.EventHandler(this.HandleListenTranslation);
            this.buttonListenTranslation.Text = "Translation";
            // 
            // buttonListenToSource
            // 
            this.buttonListenTranslation.ToolTip = "Listen to translation";
            this.buttonListenTranslation.Enabled = false;
            this.buttonListenToSource.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.buttonListenToSource.SmallImage = Resources.volume22;
            this.buttonListenToSource.Click += new System.EventHandler(this.HandleListenOriginal);
            this.buttonListenToSource.Text = "Original";
            this.buttonListenToSource.ToolTip = "Listen to original";
            this.buttonListenToSource.Enabled = false;
            // 
            // panelListen
            // 
            this.panelListen.Items.Add(this.buttonListenTranslation);
            this.panelListen.Items.Add(this.buttonListenToSource);
            this.panelListen.Text = "Listen";
            // 
            // panelLearn
            // 
            this.panelLearn.Text = "Learning & Synchronization";
            // 
            // buttonLearnTranslation
            // 
            this.buttonLearnTranslation.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.buttonLearnTranslation.SmallImage = Resources.emblem_library32;
            this.buttonLearnTranslation.Click += new System.EventHandler(this.HandleLearnTranslation);
            this.buttonLearnTranslation.Text = "Learn tranlation";
            this.buttonLearnTranslation.Enabled = false;
            this.panelLearn.Items.Add(this.buttonLearnTranslation);
            // 
            // buttonShowTranslations
            // 
            this.buttonShowTranslations.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.buttonShowTranslations.SmallImage = Resources.bookmark_new_list32;
            this.buttonShowTranslations.Click += new System.EventHandler(this.HandleLearningList);
            this.buttonShowTranslations.Text = "Words to learn";
            this.buttonShowTranslations.ToolTip = "Show list of words that I am learning";
            this.buttonShowTranslations.Enabled = true;
            this.panelLearn.Items.Add(this.buttonShowTranslations);
            // 
            // btnAccount
            // 
            this.btnAccount.Image = Resources.users48;
            this.btnAccount.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.btnAccount.Click += new System.EventHandler(this.HandleAccountFormShow);
            this.btnAccount.Text = "Account";
            this.btnAccount.Enabled = true;
            this.panelLearn.Items.Add(this.btnAccount);
            // 
            // translateRibbonPanel
            // 
            this.translateRibbonPanel.Items.Add(this.ribbonHost);
            this.translateRibbonPanel.Items.Add(this.btnSwapLanguages);
            this.translateRibbonPanel.Items.Add(this.btnShowHistory);
            this.translateRibbonPanel.Items.Add(this.btnTranslate);
            this.translateRibbonPanel.Text = "Translate & History";
            this.translateRibbonPanel.FlowsTo = System.Windows.Forms.RibbonPanelFlowDirection.Bottom;
            // 
            // ribbonHost
            // 
            this.ribbonHost.HostedControl = this.panelWithLanguageComboboxes;
            // 
            // panelWithLanguageComboboxes
            // 
            this.panelWithLanguageComboboxes.BackColor = System.Drawing.SystemColors.Window;
            this.panelWithLanguageComboboxes.Controls.Add(this.selectLanguageTo);
            this.panelWithLanguageComboboxes.Controls.Add(this.selectLanguageFrom);
            this.panelWithLanguageComboboxes.Location = new System.Drawing.Point(155, 264);
            this.panelWithLanguageComboboxes.Name = "panelWithLanguageComboboxes";
            this.panelWithLanguageComboboxes.Size = new System.Drawing.Size(120, 66);
            this.panelWithLanguageComboboxes.TabIndex = 3;
            // 
            // selectLanguageTo
            // 
            this.selectLanguageTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selectLanguageTo.FormattingEnabled = true;
            this.selectLanguageTo.Location = new System.Drawing.Point(10, 35);
            this.selectLanguageTo.Name = "selectLanguageTo";
            this.selectLanguageTo.Size = new System.Drawing.Size(100, 21);
            this.selectLanguageTo.TabIndex = 2;
            this.selectLanguageTo.SelectedIndexChanged += new System.EventHandler(this.HandleLanguageChanged);
            // 
            // selectLanguageFrom
            // 
            this.selectLanguageFrom.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.selectLanguageFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selectLanguageFrom.FormattingEnabled = true;
            this.selectLanguageFrom.Location = new System.Drawing.Point(10, 5);
            this.selectLanguageFrom.Name = "selectLanguageFrom";
            this.selectLanguageFrom.Size = new System.Drawing.Size(100, 21);
            this.selectLanguageFrom.TabIndex = 1;
            this.selectLanguageFrom.SelectedIndexChanged += new System.EventHandler(this.HandleLanguageChanged);
            // 
            // btnSwapLanguages
            // 
            this.btnSwapLanguages.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.btnSwapLanguages.SmallImage = Resources.refresh24;
            this.btnSwapLanguages.Text = "Swap";
            this.btnSwapLanguages.Click += new System.EventHandler(this.HandleSwapLanguageClick);
            // 
            // btnTranslate
            // 
            this.btnTranslate.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.btnTranslate.SmallImage = Resources.play32;
            this.btnTranslate.Text = "Translate";
            this.btnTranslate.ToolTip = "Translate (Ctlr+Enter)";
            this.btnTranslate.TextAlignment = RibbonItem.RibbonItemTextAlignment.Left;
            this.btnTranslate.Click += new System.EventHandler(this.HandleTranslateBtnClick);
            // 
            // btnShowHistory
            // 
            this.btnShowHistory.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.btnShowHistory.SmallImage = Resources.history24;
            this.btnShowHistory.Text = "History";
            this.btnShowHistory.Click += new System.EventHandler(this.HandleShowHistoryClick);
            // 
            // mainRibbonPanel
            // 
            this.mainRibbonPanel.ButtonMoreEnabled = false;
            this.mainRibbonPanel.ButtonMoreVisible = false;
            this.mainRibbonPanel.Items.Add(this.btnPasteText);
            this.mainRibbonPanel.Items.Add(this.btnClear);
            this.mainRibbonPanel.Text = "Edit";
            // 
            // btnClear
            // 
            this.btnClear.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.btnClear.SmallImage = Resources.newdocument32;
            this.btnClear.Text = "Clear";
            this.btnClear.ToolTip = "Clear (Ctrl+N)";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnPasteText
            // 
            this.btnPasteText.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.btnPasteText.SmallImage = Resources.paste321;
            this.btnPasteText.Text = "Paste";
            this.btnPasteText.Click += new System.EventHandler(this.HandlePasteFromClipboardClick);
            this.mainRibbonPanel.ButtonMoreVisible = false;
            this.translateRibbonPanel.ButtonMoreVisible = false;
            this.panelListen.ButtonMoreVisible = false;
            this.panelLearn.ButtonMoreVisible = false;
            this.Panels.Add(this.mainRibbonPanel);
            this.Panels.Add(this.translateRibbonPanel);
            this.Panels.Add(this.panelListen);
            this.Panels.Add(this.panelLearn);
            this.Text = "Main";
            this.panelWithLanguageComboboxes.ResumeLayout(false);
        }
        #endregion
    }
}
