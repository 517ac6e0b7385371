/*
 * Puts the text to translate above its read-only translation in a horizontal split, with a hidden
 * loader image in the top-right corner of the translation half. Any change to either box's text,
 * whether typed or set through SourceText and Translation, calls OnTextToTranslateChanged on the
 * shared ApplicationEvents instance. The setters hand the text to ThreadAwareUiManipulator.SetText
 * rather than assigning Text. Both boxes share one context menu, whose single item passes the
 * selection of whichever box opened it to OnSearchTextRequested.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NorlaNor.Translation.MicrosoftTranslatorClient;
using NorlaNor.Windows.App;
using NorlaNor.Windows.Properties;

namespace NorlaNor.Windows.UI.Panels
{
    /// <summary>
    /// The text to translate and its translation.
    /// </summary>
    public class TranslationInputPanel : UserControl
    {
        private readonly ApplicationEvents applicationEvents = ApplicationEvents.GetInstance();

        private IContainer components;
        private SplitContainer splitContainer;
        private TextBox sourceTextBox;
        private RichTextBox translationTextBox;
        private ContextMenuStrip textContextMenu;
        private ToolStripMenuItem searchMenuItem;
        public PictureBox translationLoaderBox;

        public TranslationInputPanel()
        {
            this.InitializeComponent();
        }

        public string SourceText
        {
            get { return this.sourceTextBox.Text; }
            set { ThreadAwareUiManipulator.SetText(this.sourceTextBox, value); }
        }

        public string Translation
        {
            get { return this.translationTextBox.Text; }
            set { ThreadAwareUiManipulator.SetText(this.translationTextBox, value); }
        }

        /// <summary>
        /// The source language of the current translation.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Language LanguageFrom { get; set; }

        /// <summary>
        /// Emptying a non-empty box raises its TextChanged, so a clear also calls
        /// OnTextToTranslateChanged; focus then returns to the source box.
        /// </summary>
        public void ClearEventHandler(object sender, EventArgs e)
        {
            this.LanguageFrom = null;
            this.SourceText = string.Empty;
            this.Translation = string.Empty;
            this.sourceTextBox.Focus();
        }

        private void HandleTextChanged(object sender, EventArgs e)
        {
            this.applicationEvents.OnTextToTranslateChanged();
        }

        private void HandleSearchClick(object sender, EventArgs e)
        {
            // SourceControl is the box the shared menu was opened on; anything else casts to null
            // and nothing is sent.
            var textBox = this.textContextMenu.SourceControl as TextBoxBase;
            if (textBox != null)
            {
                this.applicationEvents.OnSearchTextRequested(textBox.SelectedText);
            }
        }

        private void HandleContextMenuOpening(object sender, CancelEventArgs e)
        {
            var textBox = this.textContextMenu.SourceControl as TextBoxBase;
            // A selection of only spaces, or no selection at all, leaves the item disabled.
            this.searchMenuItem.Enabled = textBox != null && !string.IsNullOrWhiteSpace(textBox.SelectedText);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.splitContainer = new SplitContainer();
            this.sourceTextBox = new TextBox();
            this.translationTextBox = new RichTextBox();
            this.translationLoaderBox = new PictureContainer();
            this.textContextMenu = new ContextMenuStrip(this.components);
            this.searchMenuItem = new ToolStripMenuItem();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.Orientation = Orientation.Horizontal;
            this.splitContainer.Panel1.Controls.Add(this.sourceTextBox);
            this.splitContainer.Panel2.Controls.Add(this.translationLoaderBox);
            this.splitContainer.Panel2.Controls.Add(this.translationTextBox);
            this.splitContainer.Size = new Size(663, 415);
            this.splitContainer.SplitterDistance = 200;
            // 
            // sourceTextBox
            // 
            this.sourceTextBox.ContextMenuStrip = this.textContextMenu;
            this.sourceTextBox.Dock = DockStyle.Fill;
            this.sourceTextBox.Font = new Font("Segoe UI", 11F);
            this.sourceTextBox.Multiline = true;
            this.sourceTextBox.Name = "sourceTextBox";
            this.sourceTextBox.ScrollBars = ScrollBars.Vertical;
            this.sourceTextBox.TabIndex = 0;
            this.sourceTextBox.TextChanged += new EventHandler(this.HandleTextChanged);
            // 
            // translationTextBox
            // 
            this.translationTextBox.BackColor = SystemColors.Window;
            this.translationTextBox.ContextMenuStrip = this.textContextMenu;
            this.translationTextBox.Dock = DockStyle.Fill;
            this.translationTextBox.Font = new Font("Segoe UI", 11F);
            this.translationTextBox.Name = "translationTextBox";
            this.translationTextBox.ReadOnly = true;
            this.translationTextBox.TabIndex = 1;
            this.translationTextBox.TextChanged += new EventHandler(this.HandleTextChanged);
            // 
            // translationLoaderBox
            // 
            this.translationLoaderBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.translationLoaderBox.BackColor = Color.Transparent;
            this.translationLoaderBox.Image = Resources.loader;
            this.translationLoaderBox.Location = new Point(620, 8);
            this.translationLoaderBox.Name = "translationLoaderBox";
            this.translationLoaderBox.Size = new Size(32, 32);
            this.translationLoaderBox.SizeMode = PictureBoxSizeMode.CenterImage;
            this.translationLoaderBox.Visible = false;
            // 
            // textContextMenu
            // 
            this.textContextMenu.Items.Add(this.searchMenuItem);
            this.textContextMenu.Name = "textContextMenu";
            this.textContextMenu.Opening += new CancelEventHandler(this.HandleContextMenuOpening);
            // 
            // searchMenuItem
            // 
            this.searchMenuItem.Name = "searchMenuItem";
            this.searchMenuItem.Text = "Search in Bing";
            this.searchMenuItem.Click += new EventHandler(this.HandleSearchClick);
            // 
            // TranslationInputPanel
            // 
            this.Controls.Add(this.splitContainer);
            this.Name = "TranslationInputPanel";
            this.Size = new Size(663, 415);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
