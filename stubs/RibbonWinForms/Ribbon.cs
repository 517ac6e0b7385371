// Stand-in for the Ribbon control library (RibbonWinForms): the ribbon types and members that NorlaNor uses,
// drawn with plain Windows Forms controls. A ribbon is a quick access tool strip above a tab control; a tab is a
// tab page; a panel is a group box whose items flow in columns; each item is shown by an ordinary control.
namespace System.Windows.Forms
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Drawing;

    public enum RibbonOrbStyle
    {
        Office_2013
    }

    public enum RibbonTheme
    {
        Blue
    }

    public enum RibbonElementSizeMode
    {
        Compact,
        Medium
    }

    public enum RibbonPanelFlowDirection
    {
        Bottom
    }

    public class RibbonForm : Form
    {
    }

    /// <summary>The ribbon: the quick access toolbar and the tabs.</summary>
    public class Ribbon : Control
    {
        private readonly TabControl tabControl = new TabControl { Dock = DockStyle.Fill };
        private readonly ToolStrip quickAccessStrip = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };

        public Ribbon()
        {
            this.Dock = DockStyle.Top;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.quickAccessStrip);
            this.Tabs = new RibbonTabCollection(this.tabControl);
            this.QuickAcessToolbar = new RibbonQuickAccessToolbar(this.quickAccessStrip);
        }

        public RibbonTabCollection Tabs { get; private set; }

        public RibbonQuickAccessToolbar QuickAcessToolbar { get; private set; }

        /// <summary>
        /// The real ribbon draws its minimized state, orb, tab font, margins and theme from these
        /// six properties. Here they are only stored, and nothing reads them.
        /// </summary>
        public bool Minimized { get; set; }

        public RibbonOrbStyle OrbStyle { get; set; }

        public bool OrbVisible { get; set; }

        public Font RibbonTabFont { get; set; }

        public Padding TabsMargin { get; set; }

        public RibbonTheme ThemeColor { get; set; }
    }

    public class RibbonTabCollection : Collection<RibbonTab>
    {
        private readonly TabControl tabControl;

        internal RibbonTabCollection(TabControl tabControl)
        {
            this.tabControl = tabControl;
        }

        /// <summary>
        /// Only insertion is passed on to the tab control, so removing or replacing a tab leaves
        /// its page on screen, unlike the real ribbon. The panel and item collections below behave
        /// the same way.
        /// </summary>
        protected override void InsertItem(int index, RibbonTab item)
        {
            base.InsertItem(index, item);
            this.tabControl.TabPages.Insert(index, item.Page);
        }
    }

    public class RibbonQuickAccessToolbar
    {
        internal RibbonQuickAccessToolbar(ToolStrip strip)
        {
            this.Items = new RibbonItemCollection(item => strip.Items.Add(item.CreateToolStripItem()));
        }

        public RibbonItemCollection Items { get; private set; }
    }

    /// <summary>A tab of the ribbon, shown as a tab page.</summary>
    public class RibbonTab : Component
    {
        private readonly FlowLayoutPanel panelsFlow = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };

        public RibbonTab()
        {
            this.Page = new TabPage();
            this.Page.Controls.Add(this.panelsFlow);
            this.Panels = new RibbonPanelCollection(this.panelsFlow);
        }

        internal TabPage Page { get; private set; }

        public RibbonPanelCollection Panels { get; private set; }

        public string Text
        {
            get { return this.Page.Text; }
            set { this.Page.Text = value; }
        }
    }

    public class RibbonPanelCollection : Collection<RibbonPanel>
    {
        private readonly FlowLayoutPanel panelsFlow;

        internal RibbonPanelCollection(FlowLayoutPanel panelsFlow)
        {
            this.panelsFlow = panelsFlow;
        }

        protected override void InsertItem(int index, RibbonPanel item)
        {
            base.InsertItem(index, item);
            this.panelsFlow.Controls.Add(item.Box);
            this.panelsFlow.Controls.SetChildIndex(item.Box, index);
        }
    }

    /// <summary>A panel of a tab, shown as a group box whose items stand in columns as high as the panel.</summary>
    public class RibbonPanel : Component
    {
        private const int ColumnHeight = 84;

        private readonly FlowLayoutPanel columns = new FlowLayoutPanel
            {
                Location = new Point(3, 16),
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                WrapContents = false
            };

        private readonly List<Control> itemControls = new List<Control>();
        private string text;

        public RibbonPanel()
        {
            this.Box = new GroupBox { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            this.Box.Controls.Add(this.columns);
            this.Box.HandleCreated += (sender, args) => this.Arrange();
            this.Items = new RibbonItemCollection(this.Show);
        }

        internal GroupBox Box { get; private set; }

        public RibbonItemCollection Items { get; private set; }

        public string Text
        {
            get { return this.text; }
            set { this.text = value; this.Box.Text = value == null ? null : value.Replace("&", "&&"); }
        }

        /// <summary>
        /// The real panel uses these three properties for its "more" button and its layout. Here
        /// they are only stored; the layout is always the column fill of Arrange.
        /// </summary>
        public bool ButtonMoreEnabled { get; set; }

        public bool ButtonMoreVisible { get; set; }

        public RibbonPanelFlowDirection FlowsTo { get; set; }

        private void Show(RibbonItem item)
        {
            this.itemControls.Add(item.CreateControl());
            this.Arrange();
        }

        /// <summary>Puts the items in columns; again when the panel is shown, since hosted controls get their size late.</summary>
        private void Arrange()
        {
            this.columns.Controls.Clear();
            FlowLayoutPanel column = null;
            int columnUsed = 0;
            foreach (Control control in this.itemControls)
            {
                int height = (control.AutoSize ? control.PreferredSize.Height : control.Height) + control.Margin.Vertical;
                if (column == null || columnUsed + height > ColumnHeight)
                {
                    column = new FlowLayoutPanel
                        {
                            AutoSize = true,
                            AutoSizeMode = AutoSizeMode.GrowAndShrink,
                            FlowDirection = FlowDirection.TopDown,
                            WrapContents = false,
                            Margin = Padding.Empty
                        };
                    this.columns.Controls.Add(column);
                    columnUsed = 0;
                }

                column.Controls.Add(control);
                columnUsed += height;
            }
        }
    }

    public class RibbonItemCollection : Collection<RibbonItem>
    {
        private readonly Action<RibbonItem> show;

        internal RibbonItemCollection(Action<RibbonItem> show)
        {
            this.show = show;
        }

        protected override void InsertItem(int index, RibbonItem item)
        {
            base.InsertItem(index, item);
            this.show(item);
        }
    }

    /// <summary>
    /// An item of a panel or of the quick access toolbar. Its controls follow its properties, which may be set
    /// before or after it is added.
    /// </summary>
    public abstract class RibbonItem : Component
    {
        private string text;
        private string toolTip;
        private bool enabled = true;
        private Image image;
        private Image smallImage;

        public enum RibbonItemTextAlignment
        {
            Left
        }

        public event EventHandler Click;

        internal event EventHandler Changed;

        public string Text
        {
            get { return this.text; }
            set { this.text = value; this.OnChanged(); }
        }

        public string ToolTip
        {
            get { return this.toolTip; }
            set { this.toolTip = value; this.OnChanged(); }
        }

        public bool Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; this.OnChanged(); }
        }

        public Image Image
        {
            get { return this.image; }
            set { this.image = value; this.OnChanged(); }
        }

        public Image SmallImage
        {
            get { return this.smallImage; }
            set { this.smallImage = value; this.OnChanged(); }
        }

        /// <summary>
        /// MaxSizeMode and TextAlignment are only stored; the real ribbon sizes and aligns items by
        /// them.
        /// </summary>
        public RibbonElementSizeMode MaxSizeMode { get; set; }

        public RibbonItemTextAlignment TextAlignment { get; set; }

        public void PerformClick()
        {
            if (this.enabled && this.Click != null)
            {
                this.Click(this, EventArgs.Empty);
            }
        }

        /// <summary>The control that shows the item in a panel.</summary>
        internal virtual Control CreateControl()
        {
            // A panel button here shows only its text and enabled state. Image, SmallImage and
            // ToolTip, which the real ribbon button displays, are used only on the quick access
            // toolbar.
            var button = new Button { AutoSize = true, Margin = new Padding(2) };
            button.Click += (sender, args) => this.PerformClick();
            this.Follow(() =>
            {
                button.Text = this.text == null ? null : this.text.Replace("&", "&&");
                button.Enabled = this.enabled;
            });
            return button;
        }

        /// <summary>The tool strip item that shows the item in the quick access toolbar.</summary>
        internal ToolStripItem CreateToolStripItem()
        {
            var button = new ToolStripButton { DisplayStyle = ToolStripItemDisplayStyle.ImageAndText };
            button.Click += (sender, args) => this.PerformClick();
            this.Follow(() =>
            {
                button.Text = this.text ?? this.toolTip;
                button.ToolTipText = this.toolTip ?? this.text;
                button.Enabled = this.enabled;
                button.Image = this.smallImage ?? this.image;
            });
            return button;
        }

        /// <summary>Runs the update now and again whenever a property changes.</summary>
        protected void Follow(Action update)
        {
            update();
            this.Changed += (sender, args) => update();
        }

        protected void OnChanged()
        {
            if (this.Changed != null)
            {
                this.Changed(this, EventArgs.Empty);
            }
        }
    }

    public class RibbonButton : RibbonItem
    {
    }

    public class RibbonOrbOptionButton : RibbonButton
    {
    }

    /// <summary>
    /// A separator inherits the button control above, so it shows as an empty button, not as the
    /// dividing line of the real ribbon.
    /// </summary>
    public class RibbonSeparator : RibbonItem
    {
    }

    public class RibbonCheckBox : RibbonItem
    {
        private bool isChecked;

        public event EventHandler CheckBoxCheckChanged;

        public bool Checked
        {
            get
            {
                return this.isChecked;
            }

            set
            {
                if (this.isChecked == value)
                {
                    return;
                }

                this.isChecked = value;
                this.OnChanged();
                if (this.CheckBoxCheckChanged != null)
                {
                    this.CheckBoxCheckChanged(this, EventArgs.Empty);
                }
            }
        }

        internal override Control CreateControl()
        {
            var checkBox = new CheckBox { AutoSize = true };
            checkBox.CheckedChanged += (sender, args) => this.Checked = checkBox.Checked;
            this.Follow(() =>
            {
                checkBox.Text = this.Text;
                checkBox.Enabled = this.Enabled;
                checkBox.Checked = this.isChecked;
            });
            return checkBox;
        }
    }

    /// <summary>A labelled text box with up and down buttons.</summary>
    public class RibbonUpDown : RibbonItem
    {
        private string textBoxText = string.Empty;

        public event MouseEventHandler UpButtonClicked;

        public event MouseEventHandler DownButtonClicked;

        public event EventHandler TextBoxTextChanged;

        public string TextBoxText
        {
            get
            {
                return this.textBoxText;
            }

            set
            {
                if (this.textBoxText == value)
                {
                    return;
                }

                this.textBoxText = value ?? string.Empty;
                this.OnChanged();
                if (this.TextBoxTextChanged != null)
                {
                    this.TextBoxTextChanged(this, EventArgs.Empty);
                }
            }
        }

        public int TextBoxWidth { get; set; }

        internal override Control CreateControl()
        {
            var label = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
            var textBox = new TextBox { Width = this.TextBoxWidth > 0 ? this.TextBoxWidth : 50 };
            var up = new Button { Text = "+", Width = 24, AutoSize = true, Margin = new Padding(3, 0, 3, 0) };
            var down = new Button { Text = "-", Width = 24, AutoSize = true, Margin = new Padding(3, 0, 3, 0) };
            var row = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = Padding.Empty };
            row.Controls.AddRange(new Control[] { label, textBox, up, down });
            textBox.TextChanged += (sender, args) => this.TextBoxText = textBox.Text;
            up.MouseClick += (sender, args) => { if (this.UpButtonClicked != null) this.UpButtonClicked(this, args); };
            down.MouseClick += (sender, args) => { if (this.DownButtonClicked != null) this.DownButtonClicked(this, args); };
            this.Follow(() =>
            {
                label.Text = this.Text;
                row.Enabled = this.Enabled;
                textBox.Text = this.textBoxText;
            });
            return row;
        }
    }

    /// <summary>Hosts an ordinary control in a panel.</summary>
    public class RibbonHost : RibbonItem
    {
        private readonly Panel host = new Panel();
        private Control hostedControl;

        public Control HostedControl
        {
            get
            {
                return this.hostedControl;
            }

            set
            {
                this.hostedControl = value;
                this.host.Controls.Clear();
                if (value != null)
                {
                    value.Dock = DockStyle.Fill;
                    this.host.Size = value.Size;
                    value.SizeChanged += (sender, args) => this.host.Size = value.Size;
                    this.host.Controls.Add(value);
                }
            }
        }

        internal override Control CreateControl()
        {
            return this.host;
        }
    }
}
