/*
 * Shows and edits one slave device's settings as a WinForms user control, bound through a single
 * BindingSource to a SlaveDeviceTopViewModel. The constructor builds the controls and wires every
 * binding, and SetDeviceViewModel later fills the combo lists and toolbar commands and then swaps
 * in the model. The view's own AreEthernetItemsVisible property is bound too, so the model can
 * show or hide the IP and port rows, which also grows or shrinks Height. The two variable buttons
 * hand off to the presenter, and Enter commits the focused field.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MasterModbus.Presentation.Adapters;
using MVP;
using Nevron.UI;
using Nevron.UI.WinForm.Controls;
using Jalmenex.ExternalInterfaces;
using Jalmenex.ExternalInterfaces.Properties;
using MasterModbus.Presentation.Views;

namespace MasterModbus.Presentation.Details.Views
{
    public class SlaveDeviceTopView : UserControl, IBindableView<SlaveDeviceTopViewModel>
    {
        /// <summary>
        /// Shared by the Nevron controls and buttons in InitializeComponent so they all get the
        /// same palette.
        /// </summary>
        private static readonly ColorScheme PaletteScheme = (ColorScheme)29;
        private static readonly BlendStyle PaletteBlendStyle = (BlendStyle)2;
        private static readonly Color PaletteWindowColor = Color.FromArgb(245, 245, 245);

        private readonly BindingSource _bindingSource;
        private readonly SlaveDevicePresenter _presenter;
        private readonly NToolbar _toolBar;
        /// <summary>
        /// Starts false to match the constructor, which subtracts the Ethernet rows from Height, so
        /// each later toggle adds or removes exactly one row height.
        /// </summary>
        private bool _areEthernetItemsVisible;

        private IContainer components;
        private ErrorProvider errorProvider1;
        private Panel panel1;
        private NComboBox useGroupRequestsComboBox;
        private NTextBox registersPerRequestCountTextBox;
        private Label registersPerRequestCountlabel;
        private Label labelUseGroupRequests;
        private NTextBox nTextBox3;
        private Label label10;
        private NTextBox nTextBox2;
        private Label label9;
        private Label eldRegEldLabel;
        private Label jrRegEldLabel;
        private Label eldRegJrLabel;
        private Label jrRegJrLabel;
        private NCheckBox nCheckBox2;
        private NCheckBox nCheckBox1;
        private ItemsBindingNComboBox<string> nComboBox2;
        private NComboBox nComboBox1;
        private NTextBox nTextBox4;
        private Label label4;
        private Label label3;
        private NTextBox nTextBox6;
        private Label label6;
        private NTextBox nTextBox5;
        private Label label2;
        private Label label8;
        private Label label7;
        private Label label5;
        private NTextBox nTextBox7;
        private NTextBox nTextBox1;
        private Label label1;
        private Label label11;
        private TextBox nTextBox8;
        private NButton nButton1;
        private Label label12;
        private TextBox nTextBox9;
        private NButton nButton2;
        private Panel commandsPanel;
        private NLineControl nLineControl1;

        /// <summary>
        /// Null until SetDeviceViewModel has run.
        /// </summary>
        public SlaveDeviceTopViewModel DeviceViewModel => _bindingSource.DataSource as SlaveDeviceTopViewModel;

        /// <summary>
        /// The interface, group-request and command lists are filled from the model before the data
        /// source is swapped, so the bound SelectedIndex values have items to point at.
        /// </summary>
        public void SetDeviceViewModel(SlaveDeviceTopViewModel value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));

            nComboBox1.Items.Clear();
            nComboBox1.Items.AddRange(value.InterfaceItems.Values);

            useGroupRequestsComboBox.Items.Clear();
            useGroupRequestsComboBox.Items.AddRange(value.UseGroupRequestItems);

            _toolBar.Commands.Clear();
            _toolBar.Commands.AddRange(value.Commands.ToArray());

            MonoBindings.Push(this, errorProvider1, () =>
            {
                _bindingSource.DataSource = value;
                _bindingSource.ResetBindings(false);
            });
        }

        [Bindable(true, BindingDirection.OneWay)]
        public bool AreEthernetItemsVisible
        {
            get => _areEthernetItemsVisible;
            set
            {
                // Without this guard, a repeated value would change Height a second time and the
                // view would drift out of size.
                if (_areEthernetItemsVisible == value) return;

                _areEthernetItemsVisible = value;

                // Growing happens before the rows appear and shrinking after they vanish;
                // ChangeViewHeight reads the field, which is already updated here.
                if (value)
                {
                    ChangeViewHeight();
                    ChangeEthernetItemsVisibility(true);
                }
                else
                {
                    ChangeEthernetItemsVisibility(false);
                    ChangeViewHeight();
                }
            }
        }

        private void ChangeViewHeight()
        {
            // If nTextBox2 is 20 high, EthernetItemsHeight is 25, so showing adds 25 and hiding
            // takes 25 off again.
            var sign = _areEthernetItemsVisible ? 1 : -1;
            Height += sign * EthernetItemsHeight;
        }

        /// <summary>
        /// These are the IP address and port boxes and their labels, bound to IpAddress and Port.
        /// </summary>
        private void ChangeEthernetItemsVisibility(bool value)
        {
            label10.Visible = value;
            nTextBox3.Visible = value;
            label9.Visible = value;
            nTextBox2.Visible = value;
        }

        /// <summary>
        /// InitializeComponent must run first, because it creates the controls and the components
        /// container that the BindingSource joins and that Dispose releases.
        /// </summary>
        internal SlaveDeviceTopView(SlaveDevicePresenter presenter)
        {
            _presenter = presenter;

            InitializeComponent();

            _bindingSource = new BindingSource(components);

            // Bindings added without an update mode keep the default OnValidation mode, so these
            // text boxes write back only on validation, which the Enter handling below forces.
            nTextBox1.DataBindings.Add("Text", _bindingSource, "DeviceName");

            nComboBox1.DataBindings.Add("SelectedIndex", _bindingSource, "InterfacesSelectedIndex", false,
                DataSourceUpdateMode.OnPropertyChanged);
            // The protocol list comes from the model through the binding, unlike the interface and
            // group-request lists, which SetDeviceViewModel copies in.
            nComboBox2.DataBindings.Add("ItemsSource", _bindingSource, "ProtocolItems", false,
                DataSourceUpdateMode.OnPropertyChanged);
            nComboBox2.DataBindings.Add("SelectedIndex", _bindingSource, "ProtocolSelectedIndex", false,
                DataSourceUpdateMode.OnPropertyChanged);
            useGroupRequestsComboBox.DataBindings.Add("SelectedIndex", _bindingSource, "UseGroupRequestIndex", false,
                DataSourceUpdateMode.OnPropertyChanged);

            nTextBox3.DataBindings.Add("Text", _bindingSource, "IpAddress");
            nTextBox2.DataBindings.Add("Text", _bindingSource, "Port");
            nTextBox4.DataBindings.Add("Text", _bindingSource, "Address");
            nTextBox6.DataBindings.Add("Text", _bindingSource, "AttemptCount");
            nTextBox5.DataBindings.Add("Text", _bindingSource, "ResponseTimeout");
            nTextBox7.DataBindings.Add("Text", _bindingSource, "Comment");
            nTextBox8.DataBindings.Add("Text", _bindingSource, "StatusVariableName", false,
                DataSourceUpdateMode.OnPropertyChanged);
            nTextBox9.DataBindings.Add("Text", _bindingSource, "PollVariableName", false,
                DataSourceUpdateMode.OnPropertyChanged);
            registersPerRequestCountTextBox.DataBindings.Add("Text", _bindingSource,
                "RegistersPerRequestCount");
            // The count box can be edited only while the model reports group requests as on.
            registersPerRequestCountTextBox.DataBindings.Add("Enabled", _bindingSource, "UseGroupRequests", false,
                DataSourceUpdateMode.OnPropertyChanged);

            // The four byte labels take their colors and text from the model, which the two order
            // checkboxes below change.
            eldRegEldLabel.DataBindings.Add("BackColor", _bindingSource, "Byte1Color");
            eldRegJrLabel.DataBindings.Add("BackColor", _bindingSource, "Byte2Color");
            jrRegEldLabel.DataBindings.Add("BackColor", _bindingSource, "Byte3Color");
            jrRegJrLabel.DataBindings.Add("BackColor", _bindingSource, "Byte4Color");

            nCheckBox2.DataBindings.Add("Checked", _bindingSource, "IsElderRegisterForward", false,
                DataSourceUpdateMode.OnPropertyChanged);
            nCheckBox1.DataBindings.Add("Checked", _bindingSource, "IsElderByteForward", false,
                DataSourceUpdateMode.OnPropertyChanged);

            eldRegEldLabel.DataBindings.Add("Text", _bindingSource, "Byte1Text");
            eldRegJrLabel.DataBindings.Add("Text", _bindingSource, "Byte2Text");
            jrRegEldLabel.DataBindings.Add("Text", _bindingSource, "Byte3Text");
            jrRegJrLabel.DataBindings.Add("Text", _bindingSource, "Byte4Text");

            // Binding the control's own property lets the model drive the Ethernet rows through
            // the setter above.
            DataBindings.Add("AreEthernetItemsVisible", _bindingSource, "AreEthernetItemsVisible", false,
                DataSourceUpdateMode.OnPropertyChanged);

            errorProvider1.Icon = Resources.warning_2099;
            // With the BindingSource as its data source, the error provider shows the model's
            // validation errors beside the bound controls.
            errorProvider1.DataSource = _bindingSource;
            // Mono's ErrorProvider starts the blink timer on each new error even with NeverBlink,
            // and a rate of 0 throws.
            errorProvider1.BlinkRate = 250;
            // A change in the middle of an interface switch meets the new protocol list with the
            // old index; the switch's later changes push again.
            MonoBindings.Follow(this, errorProvider1, _bindingSource, () =>
            {
                try
                {
                    _bindingSource.ResetBindings(false);
                }
                catch (ArgumentOutOfRangeException)
                {
                }
            });

            // Starts with the Ethernet rows' height removed, matching the false field.
            Height -= EthernetItemsHeight;

            // Its commands stay empty until SetDeviceViewModel adds the model's commands.
            _toolBar = new NToolbar
            {
                BackgroundType = BackgroundType.Gradient,
                HasGripper = false
            };
            commandsPanel.Controls.Add(_toolBar);
            commandsPanel.SetDoubleBuffered(true);
        }

        /// <summary>
        /// The status and poll name boxes are read-only, so these presenter calls are the only way
        /// the view changes those names.
        /// </summary>
        private void OnStatusVariableClick(object sender, EventArgs e)
        {
            _presenter.SelectStatusVariable();
        }

        private void OnPollVariableClick(object sender, EventArgs e)
        {
            _presenter.SelectPollVariable();
        }

        /// <summary>
        /// The height of one row, taken as the port box height plus a 5 pixel gap.
        /// </summary>
        private int EthernetItemsHeight => nTextBox2.Height + 5;

        /// <summary>
        /// Enter in a single-line field commits the edit and is consumed by returning true, while a
        /// multi-line box still receives Enter as a new line.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData != Keys.Enter)
                return base.ProcessCmdKey(ref msg, keyData);

            var textBox = ActiveControl as TextBoxBase;

            if (textBox != null && textBox.Multiline)
                return base.ProcessCmdKey(ref msg, keyData);

            // Validation pushes OnValidation bindings such as DeviceName into the model without
            // moving focus.
            Validate(true);

            // Mono's ContainerControl.Validate does nothing.
            MonoBindings.WriteFocused(ActiveControl);

            return true;
        }

        /// <summary>
        /// components owns the error provider and the BindingSource, so both are released here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style layout that builds the controls, applies resources and palettes, and
        /// hooks the button clicks. The BlinkRate of 0 set here is overwritten with 250 in the
        /// constructor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(SlaveDeviceTopView));

            errorProvider1 = new ErrorProvider(components);
            useGroupRequestsComboBox = new NComboBox();
            registersPerRequestCountTextBox = new NTextBox();
            nTextBox3 = new NTextBox();
            nTextBox2 = new NTextBox();
            nComboBox2 = new ItemsBindingNComboBox<string>();
            nComboBox1 = new NComboBox();
            nTextBox4 = new NTextBox();
            nTextBox6 = new NTextBox();
            nTextBox5 = new NTextBox();
            nTextBox7 = new NTextBox();
            nTextBox1 = new NTextBox();
            panel1 = new Panel();
            registersPerRequestCountlabel = new Label();
            labelUseGroupRequests = new Label();
            label10 = new Label();
            label9 = new Label();
            eldRegEldLabel = new Label();
            jrRegEldLabel = new Label();
            eldRegJrLabel = new Label();
            jrRegJrLabel = new Label();
            nCheckBox2 = new NCheckBox();
            nCheckBox1 = new NCheckBox();
            label4 = new Label();
            label3 = new Label();
            label6 = new Label();
            label2 = new Label();
            label8 = new Label();
            label7 = new Label();
            label5 = new Label();
            label1 = new Label();
            label11 = new Label();
            nTextBox8 = new TextBox();
            nButton1 = new NButton();
            label12 = new Label();
            nTextBox9 = new TextBox();
            nButton2 = new NButton();
            commandsPanel = new Panel();
            nLineControl1 = new NLineControl();

            ((ISupportInitialize)errorProvider1).BeginInit();
            panel1.SuspendLayout();
            commandsPanel.SuspendLayout();
            SuspendLayout();

            // errorProvider1
            errorProvider1.BlinkRate = 0;
            errorProvider1.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            errorProvider1.ContainerControl = this;

            // useGroupRequestsComboBox
            errorProvider1.SetIconPadding(useGroupRequestsComboBox,
                (int)resources.GetObject("useGroupRequestsComboBox.IconPadding"));
            useGroupRequestsComboBox.ListProperties.ColumnOnLeft = false;
            resources.ApplyResources(useGroupRequestsComboBox, "useGroupRequestsComboBox");
            useGroupRequestsComboBox.Name = "useGroupRequestsComboBox";
            ((NControlBase)useGroupRequestsComboBox).Palette.BaseScheme = PaletteScheme;
            ((NControlBase)useGroupRequestsComboBox).Palette.BlendStyle = PaletteBlendStyle;
            ((NControlBase)useGroupRequestsComboBox).Palette.Window = PaletteWindowColor;

            // registersPerRequestCountTextBox
            errorProvider1.SetIconPadding(registersPerRequestCountTextBox,
                (int)resources.GetObject("registersPerRequestCountTextBox.IconPadding"));
            resources.ApplyResources(registersPerRequestCountTextBox, "registersPerRequestCountTextBox");
            registersPerRequestCountTextBox.Name = "registersPerRequestCountTextBox";
            registersPerRequestCountTextBox.Palette.BaseScheme = PaletteScheme;
            registersPerRequestCountTextBox.Palette.BlendStyle = PaletteBlendStyle;
            registersPerRequestCountTextBox.Palette.Window = PaletteWindowColor;

            // nTextBox3
            errorProvider1.SetIconPadding(nTextBox3, (int)resources.GetObject("nTextBox3.IconPadding"));
            resources.ApplyResources(nTextBox3, "nTextBox3");
            nTextBox3.Name = "nTextBox3";
            nTextBox3.Palette.BaseScheme = PaletteScheme;
            nTextBox3.Palette.BlendStyle = PaletteBlendStyle;
            nTextBox3.Palette.Window = PaletteWindowColor;

            // nTextBox2
            errorProvider1.SetIconPadding(nTextBox2, (int)resources.GetObject("nTextBox2.IconPadding"));
            resources.ApplyResources(nTextBox2, "nTextBox2");
            nTextBox2.Name = "nTextBox2";
            nTextBox2.Palette.BaseScheme = PaletteScheme;
            nTextBox2.Palette.BlendStyle = PaletteBlendStyle;
            nTextBox2.Palette.Window = PaletteWindowColor;

            // nComboBox2
            errorProvider1.SetIconPadding(nComboBox2, (int)resources.GetObject("nComboBox2.IconPadding"));
            nComboBox2.ItemsSource = null;
            nComboBox2.ListProperties.ColumnOnLeft = false;
            resources.ApplyResources(nComboBox2, "nComboBox2");
            nComboBox2.Name = "nComboBox2";
            ((NControlBase)nComboBox2).Palette.BaseScheme = PaletteScheme;
            ((NControlBase)nComboBox2).Palette.BlendStyle = PaletteBlendStyle;
            ((NControlBase)nComboBox2).Palette.Window = PaletteWindowColor;

            // nComboBox1
            errorProvider1.SetIconPadding(nComboBox1, (int)resources.GetObject("nComboBox1.IconPadding"));
            nComboBox1.ListProperties.ColumnOnLeft = false;
            resources.ApplyResources(nComboBox1, "nComboBox1");
            nComboBox1.Name = "nComboBox1";
            ((NControlBase)nComboBox1).Palette.BaseScheme = PaletteScheme;
            ((NControlBase)nComboBox1).Palette.BlendStyle = PaletteBlendStyle;
            ((NControlBase)nComboBox1).Palette.Window = PaletteWindowColor;

            // nTextBox4
            errorProvider1.SetIconPadding(nTextBox4, (int)resources.GetObject("nTextBox4.IconPadding"));
            resources.ApplyResources(nTextBox4, "nTextBox4");
            nTextBox4.Name = "nTextBox4";
            nTextBox4.Palette.BaseScheme = PaletteScheme;
            nTextBox4.Palette.BlendStyle = PaletteBlendStyle;
            nTextBox4.Palette.Window = PaletteWindowColor;

            // nTextBox6
            errorProvider1.SetIconPadding(nTextBox6, (int)resources.GetObject("nTextBox6.IconPadding"));
            resources.ApplyResources(nTextBox6, "nTextBox6");
            nTextBox6.Name = "nTextBox6";
            nTextBox6.Palette.BaseScheme = PaletteScheme;
            nTextBox6.Palette.BlendStyle = PaletteBlendStyle;
            nTextBox6.Palette.Window = PaletteWindowColor;

            // nTextBox5
            errorProvider1.SetIconPadding(nTextBox5, (int)resources.GetObject("nTextBox5.IconPadding"));
            resources.ApplyResources(nTextBox5, "nTextBox5");
            nTextBox5.Name = "nTextBox5";
            nTextBox5.Palette.BaseScheme = PaletteScheme;
            nTextBox5.Palette.BlendStyle = PaletteBlendStyle;
            nTextBox5.Palette.Window = PaletteWindowColor;

            // nTextBox7
            errorProvider1.SetIconPadding(nTextBox7, (int)resources.GetObject("nTextBox7.IconPadding"));
            resources.ApplyResources(nTextBox7, "nTextBox7");
            nTextBox7.Name = "nTextBox7";
            nTextBox7.Palette.BaseScheme = PaletteScheme;
            nTextBox7.Palette.BlendStyle = PaletteBlendStyle;
            nTextBox7.Palette.Window = PaletteWindowColor;

            // nTextBox1
            errorProvider1.SetIconPadding(nTextBox1, (int)resources.GetObject("nTextBox1.IconPadding"));
            resources.ApplyResources(nTextBox1, "nTextBox1");
            nTextBox1.Name = "nTextBox1";
            nTextBox1.Palette.BaseScheme = PaletteScheme;
            nTextBox1.Palette.BlendStyle = PaletteBlendStyle;
            nTextBox1.Palette.Window = PaletteWindowColor;

            // panel1
            resources.ApplyResources(panel1, "panel1");
            panel1.Controls.Add(useGroupRequestsComboBox);
            panel1.Controls.Add(registersPerRequestCountTextBox);
            panel1.Controls.Add(registersPerRequestCountlabel);
            panel1.Controls.Add(labelUseGroupRequests);
            panel1.Controls.Add(nTextBox3);
            panel1.Controls.Add(label10);
            panel1.Controls.Add(nTextBox2);
            panel1.Controls.Add(label9);
            panel1.Controls.Add(eldRegEldLabel);
            panel1.Controls.Add(jrRegEldLabel);
            panel1.Controls.Add(eldRegJrLabel);
            panel1.Controls.Add(jrRegJrLabel);
            panel1.Controls.Add(nCheckBox2);
            panel1.Controls.Add(nCheckBox1);
            panel1.Controls.Add(nComboBox2);
            panel1.Controls.Add(nComboBox1);
            panel1.Controls.Add(nTextBox4);
            panel1.Controls.Add(label4);
            panel1.Controls.Add(label3);
            panel1.Controls.Add(nTextBox6);
            panel1.Controls.Add(label6);
            panel1.Controls.Add(nTextBox5);
            panel1.Controls.Add(label2);
            panel1.Controls.Add(label8);
            panel1.Controls.Add(label7);
            panel1.Controls.Add(label5);
            panel1.Controls.Add(nTextBox7);
            panel1.Controls.Add(nTextBox1);
            panel1.Controls.Add(label1);
            panel1.Controls.Add(label11);
            panel1.Controls.Add(nTextBox8);
            panel1.Controls.Add(nButton1);
            panel1.Controls.Add(label12);
            panel1.Controls.Add(nTextBox9);
            panel1.Controls.Add(nButton2);
            panel1.Name = "panel1";

            // registersPerRequestCountlabel
            resources.ApplyResources(registersPerRequestCountlabel, "registersPerRequestCountlabel");
            registersPerRequestCountlabel.Name = "registersPerRequestCountlabel";

            // labelUseGroupRequests
            resources.ApplyResources(labelUseGroupRequests, "labelUseGroupRequests");
            labelUseGroupRequests.Name = "labelUseGroupRequests";

            // label10
            resources.ApplyResources(label10, "label10");
            label10.Name = "label10";

            // label9
            resources.ApplyResources(label9, "label9");
            label9.Name = "label9";

            // eldRegEldLabel
            eldRegEldLabel.BackColor = SystemColors.ActiveCaption;
            resources.ApplyResources(eldRegEldLabel, "eldRegEldLabel");
            eldRegEldLabel.Name = "eldRegEldLabel";

            // jrRegEldLabel
            jrRegEldLabel.BackColor = SystemColors.InactiveCaption;
            resources.ApplyResources(jrRegEldLabel, "jrRegEldLabel");
            jrRegEldLabel.Name = "jrRegEldLabel";

            // eldRegJrLabel
            eldRegJrLabel.BackColor = SystemColors.ActiveCaption;
            resources.ApplyResources(eldRegJrLabel, "eldRegJrLabel");
            eldRegJrLabel.Name = "eldRegJrLabel";

            // jrRegJrLabel
            jrRegJrLabel.BackColor = SystemColors.InactiveCaption;
            resources.ApplyResources(jrRegJrLabel, "jrRegJrLabel");
            jrRegJrLabel.Name = "jrRegJrLabel";

            // nCheckBox2
            nCheckBox2.ButtonProperties.BorderOffset = 2;
            resources.ApplyResources(nCheckBox2, "nCheckBox2");
            nCheckBox2.Name = "nCheckBox2";

            // nCheckBox1
            nCheckBox1.ButtonProperties.BorderOffset = 2;
            resources.ApplyResources(nCheckBox1, "nCheckBox1");
            nCheckBox1.Name = "nCheckBox1";

            // label4
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";

            // label3
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";

            // label6
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";

            // label2
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";

            // label8
            resources.ApplyResources(label8, "label8");
            label8.Name = "label8";

            // label7
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";

            // label5
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";

            // label1
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";

            // label11
            resources.ApplyResources(label11, "label11");
            label11.Name = "label11";

            // nTextBox8
            resources.ApplyResources(nTextBox8, "nTextBox8");
            nTextBox8.Name = "nTextBox8";
            nTextBox8.ReadOnly = true;

            // nButton1
            resources.ApplyResources(nButton1, "nButton1");
            nButton1.Name = "nButton1";
            nButton1.Palette.BaseScheme = PaletteScheme;
            nButton1.Palette.BlendStyle = PaletteBlendStyle;
            nButton1.Palette.Window = PaletteWindowColor;
            nButton1.UseVisualStyleBackColor = false;
            nButton1.Click += OnStatusVariableClick;

            // label12
            resources.ApplyResources(label12, "label12");
            label12.Name = "label12";

            // nTextBox9
            resources.ApplyResources(nTextBox9, "nTextBox9");
            nTextBox9.Name = "nTextBox9";
            nTextBox9.ReadOnly = true;

            // nButton2
            resources.ApplyResources(nButton2, "nButton2");
            nButton2.Name = "nButton2";
            nButton2.Palette.BaseScheme = PaletteScheme;
            nButton2.Palette.BlendStyle = PaletteBlendStyle;
            nButton2.Palette.Window = PaletteWindowColor;
            nButton2.UseVisualStyleBackColor = false;
            nButton2.Click += OnPollVariableClick;

            // commandsPanel
            resources.ApplyResources(commandsPanel, "commandsPanel");
            commandsPanel.BackColor = Color.White;
            commandsPanel.Controls.Add(nLineControl1);
            commandsPanel.Name = "commandsPanel";

            // nLineControl1
            resources.ApplyResources(nLineControl1, "nLineControl1");
            nLineControl1.Name = "nLineControl1";
            nLineControl1.TabStop = false;

            // SlaveDeviceTopView
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panel1);
            Controls.Add(commandsPanel);
            Name = "SlaveDeviceTopView";

            ((ISupportInitialize)errorProvider1).EndInit();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            commandsPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
