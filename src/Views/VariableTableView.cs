/*
 * Shows a slave device's variables in a grid and edits the selected variable's details in a side
 * panel, all through WinForms data binding over three binding sources. _variableTableSource feeds
 * the grid from the presenter's TableVariableViewModels. _bindingSource holds the device view
 * model set by SetDeviceViewModel, whose selection properties flow into this control's bindable
 * properties. _variableDetailsSource holds the selected VariableViewModel that the detail editors
 * bind to, and each editor's Parse handler passes the typed value through a presenter method
 * before it is stored. Moving the grid's current row updates the device's selection, and asks for
 * confirmation first when the current variable reports an error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using MasterModbus.Presentation.Adapters;
using MasterModbus.Presentation.Details;
using MasterModbus.Presentation.Properties;

using MVP;

using Jalmenex.ExternalInterfaces;

namespace MasterModbus.Presentation.Views
{
   public partial class VariableTableView : UserControl, IBindableView<SlaveDeviceViewModel>
   {
      /// <summary>
      /// Supplies rows, columns, commands and value conversions, and holds the selected device that
      /// DeviceViewModel returns.
      /// </summary>
      private readonly SlaveDevicePresenter _presenter;

      /// <summary>
      /// Holds the SlaveDeviceViewModel; this control's bindable properties and the detail panel's
      /// Enabled state bind to it.
      /// </summary>
      private readonly BindingSource _bindingSource;
      /// <summary>
      /// Holds the selected VariableViewModel. The SelectedVariableViewModel setter replaces it
      /// whole rather than moving a position.
      /// </summary>
      private readonly BindingSource _variableDetailsSource;
      /// <summary>
      /// The grid's row list; its Position is the grid's current row, which
      /// SelectedVariableViewModelOfTable reads and moves.
      /// </summary>
      private readonly BindingSource _variableTableSource;

      /// <summary>
      /// Kept so RemoveButtonEnabled and RenameVariablesButtonEnabled can switch these toolbar
      /// commands on and off.
      /// </summary>
      private readonly Nevron.UI.WinForm.Controls.NCommand _removeVariableCommand;
      private readonly Nevron.UI.WinForm.Controls.NCommand _renameVariablesCommand;

      /// <summary>
      /// Builds the controls only; used alone, the presenter, the binding sources and the commands
      /// stay null.
      /// </summary>
      public VariableTableView()
      {
         InitializeComponent();
      }

      /// <summary>
      /// Chains to the parameterless constructor first, so every designer control exists before any
      /// binding below refers to it.
      /// </summary>
      internal VariableTableView(SlaveDevicePresenter presenter, ToolbarCommandFactory variableCommandFactory)
         : this()
      {
         _presenter = presenter;

         // The binding sources created below get this container as their owner.
         components = new Jalmenex.General.ContainerThatFirstClearBindings(this);

         // Columns come from the presenter instead of being generated from the row type's
         // properties.
         nDataGridView1.AutoGenerateColumns = false;
         _variableTableSource = new BindingSource(components)
         {
            DataSource = presenter.TableVariableViewModels,
         };
         nDataGridView1.DataSource = _variableTableSource;
         nDataGridView1.Columns.AddRange(presenter.CreateDataGridColumns().ToArray());

         _bindingSource = new BindingSource(components);
         // Registers the source with MonoBindings along with a callback that re-reads every bound
         // value (false: values changed, not the schema).
         MonoBindings.Follow(this, errorProvider1, _bindingSource, () => _bindingSource.ResetBindings(false));

         // Two-way: the device's SelectedVariable reaches the detail panel through the
         // SelectedVariableViewModel setter.
         DataBindings.Add("SelectedVariableViewModel", _bindingSource, "SelectedVariable", true, DataSourceUpdateMode.OnPropertyChanged);
         // Format turns the device's list of view models into grid rows, and Parse maps rows back
         // to their bound items. The device view model therefore keeps view-model objects while
         // this control works with rows.
         Binding binding = new Binding("IntersectedVariableRows", _bindingSource, "IntersectedVariables", false, DataSourceUpdateMode.OnPropertyChanged);
         binding.Format += OnIntersectedVariablesFormat;
         binding.Parse += (_, args) =>
         {
            args.Value = ((List<DataGridViewRow>)args.Value!).Select(item => item.DataBoundItem).Cast<VariableViewModelOfTable>().ToList();
         };
         DataBindings.Add(binding);
         // Lets the device view model move the grid's current row; the setter ignores a variable
         // that is not in the table.
         DataBindings.Add("SelectedVariableViewModelOfTable", _bindingSource, "SelectedVariableOfTable", false, DataSourceUpdateMode.OnPropertyChanged);


         _variableDetailsSource = new BindingSource(components)
         {
            DataSource = VariableViewModel.AsEmpty(),
         };
         // ModbusFunctions and PeriodValues refill their combo boxes whenever the selected
         // variable changes; Never means nothing is written back.
         MonoBindings.Follow(this, errorProvider1, _variableDetailsSource, () => _variableDetailsSource.ResetBindings(false));
         DataBindings.Add("ModbusFunctions", _variableDetailsSource, "FunctionValues", false, DataSourceUpdateMode.OnPropertyChanged);
         DataBindings.Add("PeriodValues", _variableDetailsSource, "PeriodValues", false, DataSourceUpdateMode.Never);
         // The whole detail panel is enabled or disabled by the device view model.
         nuiPanel3.DataBindings.Add(new Binding("Enabled", _bindingSource, "VariablePanelEnabled", false, DataSourceUpdateMode.OnPropertyChanged));

         // OnValidation commits text when the field is left, or on Enter through ProcessCmdKey,
         // not on each keystroke. Whatever ChangeVariableName returns is the value stored in Name.
         binding = new Binding("Text", _variableDetailsSource, "Name", false, DataSourceUpdateMode.OnValidation);
         binding.Parse += (_, args) =>
         {
            args.Value = presenter.ChangeVariableName(args.Value, GetCurrentViewModel(), DeviceViewModel);
         };
         nTextBox8.DataBindings.Add(binding);

         // Combo box indices commit on every change; the presenter's return value, not the raw
         // index, is what gets stored.
         binding = new Binding("SelectedIndex", _variableDetailsSource, "TypeSelectedIndex", false, DataSourceUpdateMode.OnPropertyChanged);
         binding.Parse += (_, args) =>
        {
           args.Value = presenter.ConvertVariableTypeToIndex(args.Value, GetCurrentViewModel(), DeviceViewModel);
        };
         nComboBox4.DataBindings.Add(binding);
         binding = new Binding("Text", _variableDetailsSource, "Register", false, DataSourceUpdateMode.OnValidation);
         binding.Parse += (_, args) =>
         {
            args.Value = presenter.ConvertToRegister(args.Value, GetCurrentViewModel(), DeviceViewModel);
         };
         nTextBox6.DataBindings.Add(binding);
         // The bit label and bit text box are shown or hidden by the view model.
         label9.DataBindings.Add("Text", _variableDetailsSource, "BitLabelText", false, DataSourceUpdateMode.OnPropertyChanged);
         label9.DataBindings.Add("Visible", _variableDetailsSource, "BitLabelVisible", false, DataSourceUpdateMode.OnPropertyChanged);
         binding = new Binding("SelectedIndex", _variableDetailsSource, "FunctionSelectedIndex", false, DataSourceUpdateMode.OnPropertyChanged);
         binding.Parse += (_, args) =>
         {
            args.Value = presenter.ConvertToFunctionIndex(args.Value, GetCurrentViewModel(), DeviceViewModel);
         };
         nComboBox3.DataBindings.Add(binding);
         binding = new Binding("Text", _variableDetailsSource, "Bit", false, DataSourceUpdateMode.OnValidation);
         binding.Parse += (_, args) =>
        {
           args.Value = presenter.ConvertToBit(args.Value, GetCurrentViewModel(), DeviceViewModel);
        };
         nTextBox5.DataBindings.Add(binding);
         nTextBox5.DataBindings.Add("Visible", _variableDetailsSource, "BitTextBoxVisible", false, DataSourceUpdateMode.OnPropertyChanged);
         // The register count choices are fixed, so they are filled once here rather than on each
         // variable change, and before the binding below
         // (Mono pushes a bound value at once, and an index into an empty list throws).
         nComboBox1.Items.AddRange(SlaveDevicePresenter.CreateRegisterCountValues());

         binding = new Binding("SelectedIndex", _variableDetailsSource, "RegisterCountSelectedIndex", false, DataSourceUpdateMode.OnPropertyChanged);
         binding.Parse += (_, args) =>
         {
            presenter.ConvertToRegisterCount(args.Value, GetCurrentViewModel(), DeviceViewModel);
         };
         nComboBox1.DataBindings.Add(binding);
         nComboBox1.DataBindings.Add("Visible", _variableDetailsSource, "RegisterCountTextBoxVisible", false, DataSourceUpdateMode.OnPropertyChanged);
         label11.DataBindings.Add("Text", _variableDetailsSource, "PeriodLabelText", false, DataSourceUpdateMode.OnPropertyChanged);
         // Bound to Text rather than SelectedIndex: nComboBox2 keeps the editable DropDown style,
         // so both a listed value and typed text reach ChangePeriod.
         binding = new Binding("Text", _variableDetailsSource, "Period", false, DataSourceUpdateMode.OnValidation);
         binding.Parse += (_, args) =>
        {
           args.Value = presenter.ChangePeriod(args.Value, GetCurrentViewModel());
        };
         nComboBox2.DataBindings.Add(binding);
         // Read-only; the small button beside it sends the selected variable to the presenter
         // through OnCommandVariableClick.
         nTextBox9.DataBindings.Add("Text", _variableDetailsSource, "VariableNameAsCommand", false, DataSourceUpdateMode.OnPropertyChanged);
         // This box is multiline, so Enter inserts a new line here instead of committing (see
         // ProcessCmdKey).
         binding = new Binding("Text", _variableDetailsSource, "Comment", false, DataSourceUpdateMode.OnValidation);
         binding.Parse += (_, args) =>
         {
            args.Value = presenter.ChangeComment(args.Value, GetCurrentViewModel());

         };
         nTextBox10.DataBindings.Add(binding);
         binding = new Binding("Checked", _variableDetailsSource, "ByChanging", false, DataSourceUpdateMode.OnPropertyChanged);
         binding.Parse += (_, args) =>
         {
            args.Value = presenter.ChangeByChanging(args.Value, GetCurrentViewModel());
         };
         nCheckBox2.DataBindings.Add(binding);
         nCheckBox2.DataBindings.Add("Visible", _variableDetailsSource, "ByChangingVisible", false, DataSourceUpdateMode.OnPropertyChanged);

         panelCommands2.Toolbar = new Nevron.UI.WinForm.Controls.NToolbar
         {
            BackgroundType = Nevron.UI.WinForm.Controls.BackgroundType.Transparent,
            HasGripper = false
         };

         // Each command is built with the presenter and this view.
         _removeVariableCommand = variableCommandFactory.CreateRemoveVariableCommand(_presenter, this);
         DataBindings.Add("RemoveButtonEnabled", _bindingSource, "RemoveButtonEnabled", false, DataSourceUpdateMode.OnPropertyChanged);
         _renameVariablesCommand = variableCommandFactory.CreateRenameAllVariablesCommand(_presenter, this);
         DataBindings.Add("RenameVariablesButtonEnabled", _bindingSource, "RenameVariablesButtonEnabled", false, DataSourceUpdateMode.OnPropertyChanged);
         panelCommands2.Toolbar.Commands.AddRange(new[]
         {
            variableCommandFactory.CreateAddVariableCommand(_presenter, this),
            _removeVariableCommand,
            _renameVariablesCommand,
         });

         // Captured now because the row-change handler posts a restore back onto this thread;
         // throws when no synchronization context is installed at construction.
         var syncContext = SynchronizationContext.Current ?? throw new InvalidOperationException();
         // Declared before it is assigned so the lambda can unhook and re-hook itself.
         EventHandler? onCurrentCellChanged = null;
         onCurrentCellChanged = (_, __) =>
         {
            var currentRow = nDataGridView1.CurrentRow;
            var selectedDevice = _presenter.SelectedDeviceViewModel;
            // With no current row, for example in an empty table, both selections are reset to
            // empty view models.
            if (currentRow is null)
            {
               selectedDevice.SelectedVariable = VariableViewModel.AsEmpty();
               selectedDevice.SelectedVariableOfTable = VariableViewModelOfTable.AsEmpty();
               return;
            }

            VariableViewModelOfTable? selectedVariableOfTable = currentRow.DataBoundItem as VariableViewModelOfTable;
            // Every grid row is expected to be bound to a VariableViewModelOfTable.
            if (selectedVariableOfTable is null)
            {
               throw new InvalidOperationException();
            }

            // Moving between cells of the same row, or back to the already selected variable,
            // changes nothing.
            if (selectedVariableOfTable.VariableUId == selectedDevice.SelectedVariableOfTable.VariableUId)
            {
               return;
            }

            // Leaving a variable with a validation error asks the user first.
            if (!string.IsNullOrEmpty(selectedDevice.SelectedVariable.Error))
            {
               // On Cancel the grid has already moved. The restore is therefore posted to run
               // after this event finishes, with the handler unhooked so that resetting Position
               // does not re-enter it.
               if (MessageBoxEx.Show(string.Format(MasterModbus.Presentation.Properties.Resources.VariableHasInvalidParameters, _presenter.SelectedDeviceViewModel.SelectedVariable.Name), MasterModbus.Presentation.Properties.Resources.AppTitle, MessageBoxButtons.OKCancel, JalmenexSystemImages.Exclamation, this) != DialogResult.OK)
               {
                  VariableViewModel variableWithError = selectedDevice.SelectedVariable;

                  syncContext.Post(state =>
                  {
                     nDataGridView1.CurrentCellChanged -= onCurrentCellChanged;
                     // Finds the previously selected row by id and moves the grid back to it.
                     _variableTableSource.Position = _variableTableSource.Cast<VariableViewModelOfTable>().ToList().FindIndex(item => item.VariableUId == _presenter.SelectedDeviceViewModel.SelectedVariableOfTable.VariableUId);
                     selectedDevice.SelectedVariableOfTable = (VariableViewModelOfTable)_variableTableSource.Current;
                     // Assigned after SelectedVariableOfTable, so the device ends up holding the
                     // same VariableViewModel instance that carried the error.
                     selectedDevice.SelectedVariable = variableWithError;
                     nDataGridView1.CurrentCellChanged += onCurrentCellChanged;
                  }, null);
                  return;
               }

               // On OK the user moves on, and the highlighted intersecting rows are cleared.
               selectedDevice.IntersectedVariables = new List<VariableViewModelOfTable>();
            }

            selectedDevice.SelectedVariableOfTable = selectedVariableOfTable;
            // The presenter builds a fresh details view model from the variable id and the device
            // id.
            selectedDevice.SelectedVariable = _presenter.CreateVariableViewModel(selectedVariableOfTable.VariableUId, DeviceViewModel.DeviceUniqueId);
            currentRow.Selected = true;
         };
         nDataGridView1.CurrentCellChanged += onCurrentCellChanged;

         // Raised once per row that the validating binding set marks as invalid.
         errorProvider1.Icon = Jalmenex.ExternalInterfaces.Properties.Resources.warning_2099;
         // The presenter's domain-event registration lasts as long as this control and is released
         // when it is disposed.
         var registration = _presenter.RegisterVariableDomainEvents();
         Disposed += (_, __) => registration.Dispose();
      }

      public SlaveDeviceViewModel DeviceViewModel => _presenter.SelectedDeviceViewModel;

      public event EventHandler? SelectedVariableViewModelChanged;

      [Bindable(true, BindingDirection.OneWay)]
      public VariableViewModelOfTable SelectedVariableViewModelOfTable
      {
         // Falls back to an empty view model when no row is current, so readers never get null.
         get => _variableTableSource.Current as VariableViewModelOfTable ?? VariableViewModelOfTable.AsEmpty();
         set
         {
            // Matches by id, not by reference. Example: rows A, B, C with Position 0 and value B
            // gives index 1, so Position becomes 1 and the grid's current row moves. An id that is
            // absent (-1) or already current leaves the grid alone.
            int index = _variableTableSource.Cast<VariableViewModelOfTable>().ToList().FindIndex(item => item.VariableUId == value.VariableUId);
            if (index >= 0 && index != _variableTableSource.Position)
            {
               _variableTableSource.Position = index;
            }
         }
      }

      [Bindable(true, BindingDirection.TwoWay)]
      public VariableViewModel SelectedVariableViewModel
      {
         get => _variableDetailsSource.DataSource as VariableViewModel ?? VariableViewModel.AsEmpty();
         set
         {
            if (value is null)
            {
               throw new ArgumentNullException(nameof(value));
            }

            // The same object, or one equal by the type's Equals, needs no refresh.
            if (Equals(value, _variableDetailsSource.DataSource as VariableViewModel))
            {
               return;
            }

            // Type choices are refilled only when they differ, and before the source is swapped,
            // so the TypeSelectedIndex binding indexes a filled list.
            if (!nComboBox4.Items.Cast<string>().SequenceEqual(value.TypeValues))
            {
               nComboBox4.BeginUpdate();
               nComboBox4.Items.Clear();
               nComboBox4.Items.AddRange(value.TypeValues.Cast<object>().ToArray());
               nComboBox4.EndUpdate();
            }

            // Swaps the details source and re-reads every editor through MonoBindings.Push. The
            // error provider is pointed at the new source so it shows this variable's errors.
            MonoBindings.Push(this, errorProvider1, () =>
            {
               _variableDetailsSource.DataSource = value;

               errorProvider1.DataSource = _variableDetailsSource;
               _variableDetailsSource.ResetBindings(false);
            });
            // Raised only after the editors show the new variable.
            SelectedVariableViewModelChanged?.Invoke(this, EventArgs.Empty);
         }
      }

      [Bindable(true, BindingDirection.OneWay)]
      public List<string> ModbusFunctions
      {
         get => SelectedVariableViewModel.FunctionValues;
         set
         {
            if (value is null)
            {
               throw new ArgumentNullException(nameof(value));
            }

            // An unchanged list is skipped, because Clear would also reset the current selection.
            if (nComboBox3.Items.Cast<string>().SequenceEqual(value))
            {
               return;
            }

            nComboBox3.BeginUpdate();
            nComboBox3.Items.Clear();
            nComboBox3.Items.AddRange(value.Cast<object>().ToArray());
            nComboBox3.EndUpdate();
         }
      }

      [Bindable(true, BindingDirection.OneWay)]
      public List<string> PeriodValues
      {
         get => SelectedVariableViewModel.PeriodValues;
         set
         {
            if (nComboBox2.Items.Cast<string>().SequenceEqual(value))
            {
               return;
            }

            nComboBox2.BeginUpdate();
            nComboBox2.Items.Clear();
            nComboBox2.Items.AddRange(value.Cast<object>().ToArray());
            nComboBox2.EndUpdate();
         }
      }

      [Bindable(true, BindingDirection.OneWay)]
      public bool RemoveButtonEnabled
      {
         // The setter and getter pass straight through to the toolbar command's Enabled.
         set => _removeVariableCommand.Enabled = value;
         get => _removeVariableCommand.Enabled;
      }

      [Bindable(true, BindingDirection.OneWay)]
      public bool RenameVariablesButtonEnabled
      {
         set => _renameVariablesCommand.Enabled = value;
         get => _renameVariablesCommand.Enabled;
      }

      [Bindable(true, BindingDirection.OneWay)]
      public List<DataGridViewRow> IntersectedVariableRows
      {
         get => _intersectedVariableRows;
         set
         {
            // First restores the grid's default colours on the previously highlighted rows, then
            // paints the new rows. Because the reset comes first, a row in both lists stays
            // highlighted.
            foreach (DataGridViewCell cell in _intersectedVariableRows.SelectMany(item => item.Cells.Cast<DataGridViewCell>()))
            {
               cell.Style.BackColor = nDataGridView1.RowsDefaultCellStyle.BackColor;
               cell.Style.SelectionBackColor = nDataGridView1.RowsDefaultCellStyle.SelectionBackColor;

            }

            foreach (DataGridViewCell cell in value.SelectMany(item => item.Cells.Cast<DataGridViewCell>()))
            {
               cell.Style.BackColor = Color.Khaki;
               cell.Style.SelectionBackColor = Color.Coral;
            }

            _intersectedVariableRows = value;
            // Mono's grid does not repaint a cell whose style changes.
            nDataGridView1.Invalidate();
         }
      }

      /// <summary>
      /// Starts empty so the first setter call has nothing to reset.
      /// </summary>
      private List<DataGridViewRow> _intersectedVariableRows = new List<DataGridViewRow>();

      public void SetDeviceViewModel(SlaveDeviceViewModel value)
      {
         // The presenter gets the device before the refresh, so handlers that run during it
         // already see the new device through DeviceViewModel.
         _presenter.SelectedDeviceViewModel = value ?? throw new ArgumentNullException(nameof(value));
         MonoBindings.Push(this, errorProvider1, () =>
         {
            _bindingSource.DataSource = value;

            _bindingSource.ResetBindings(false);
         });
      }

      /// <summary>
      /// Enter in any focused control other than a multiline text box validates and commits that
      /// control, then swallows the key by returning true.
      /// </summary>
      protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
      {
         if (keyData == Keys.Enter)
         {
            var textBox = ActiveControl as TextBoxBase;
            if (textBox is null || !textBox.Multiline)
            {
               Validate(true);
               // Mono's ContainerControl.Validate does nothing.
               MonoBindings.WriteFocused(ActiveControl);

               return true;
            }
         }

         return base.ProcessCmdKey(ref msg, keyData);
      }

      private void OnCommandVariableClick(object sender, EventArgs e)
      {
         _presenter.SelectVariableAsCommand(SelectedVariableViewModel);
      }

      /// <summary>
      /// Null when the details source holds something other than a VariableViewModel; the Parse
      /// handlers pass this value to the presenter.
      /// </summary>
      private VariableViewModel? GetCurrentViewModel()
      {
         return _variableDetailsSource.DataSource as VariableViewModel;
      }

      /// <summary>
      /// A row whose DataBoundItem lookup throws IndexOutOfRangeException is treated as unbound and
      /// yields null.
      /// </summary>
      internal static VariableViewModelOfTable? AsViewModel(DataGridViewRow row)
      {
         try
         {
            return row.DataBoundItem as VariableViewModelOfTable;
         }
         catch (IndexOutOfRangeException)
         {
            return null;
         }
      }

      /// <summary>
      /// Maps intersected view models to grid rows by id. Example: ids {A, C} over rows A, B, C
      /// gives the rows at indices 0 and 2. Unbound rows map to Guid.Empty, so they match only a
      /// variable whose id is Guid.Empty.
      /// </summary>
      private void OnIntersectedVariablesFormat(object? sender, ConvertEventArgs e)
      {
         // Any value other than a list of table view models is rejected.
         if (e.Value is not List<VariableViewModelOfTable> intersectedVariables)
         {
            throw new InvalidOperationException();
         }

         var intersectedVariableIds = intersectedVariables.Select(item => item.VariableUId).ToHashSet();

         e.Value = nDataGridView1.Rows.Cast<DataGridViewRow>().Where(item => intersectedVariableIds.Contains(AsViewModel(item)?.VariableUId ?? Guid.Empty)).ToList();
      }
   }
}
