/*
 * Shows a checkable list of controller names in which at most one item stays checked, narrowed by
 * a case-insensitive substring typed into the filter box, and raises ControllerChanged whenever
 * the checked name changes. InitializeControllerList supplies the full list. Setting
 * SelectedDeviceModels to an empty set shows that full list, and a non-empty set shows only the
 * controllers common to all the selected models. Each rebuild clears the items and refills them
 * through AddControllersToList, re-checking the previous choice if it is still listed.
 */
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using static DORSAVEL.XCT.GUI.Project.ServiceProxy;
using FunctionLibrary;
using System.Collections.Generic;
using System.Linq;

namespace DORSAVEL.XCT.GUI.Project.Controls
{
	public delegate void ControllerChangeDelegate(string controller);

	public partial class ControllerListControl : UserControl
	{
		string[] _allExistingControllers;
		string   _selectedController;

		string[] _currentlyDisplayedControllers = new string[0];
		string _currentControllerFilter;

		public event ControllerChangeDelegate ControllerChanged;

		/// <summary>
		/// Set to false when any selected model lists no supported controllers. It is reset only
		/// when supported controllers are recomputed, not when the full list is shown.
		/// </summary>
		bool _controllersSupported = true;

		public ControllerListControl()
		{
			InitializeComponent();
			_lFilter.Text = ResourceService.LoadString("Text.Dialog.Filter");
		}

		public void InitializeControllerList(string[] controllers)
		{
			_allExistingControllers = controllers;
			DisplayAllControllers();
		}

		private void DisplayAllControllers()
		{
			_controllerList.Items.Clear();
			AddControllersToList(_allExistingControllers, _selectedController);
		}

		private void DisplaySupportedControllers(ICollection<IModel> selectedModels)
		{
			var supportedControllersPerModel = new List<string[]>();
			_controllersSupported = true;
			foreach (var model in selectedModels)
			{ 
				var supportedControllers =	model.ModelData.SupportedMicroControllers;
				supportedControllersPerModel.Add(supportedControllers);
				if (supportedControllers.Length == 0)
				{
					_controllersSupported = false;
				}
			}

			string currentSelection = null;
			// The checked name is read before clearing, so it can be restored if it is among the
			// common controllers. The selection is nulled first, raising ControllerChanged once if
			// something was selected.
			if (_controllerList.CheckedItems.Count > 0)
			{
				currentSelection = _controllerList.CheckedItems[0].Text;
			}
			_controllerList.Items.Clear();
			SetSelectedController(null);
			if (supportedControllersPerModel.Count > 0)
			{
				// The first model's array seeds the Intersection, and each remaining model's array
				// is added to it. Its Elements become the displayed list.
				var first = supportedControllersPerModel[0];
				supportedControllersPerModel.RemoveAt(0);
				var intersection = new Intersection<string>(first);
				foreach (var supportedControllers in supportedControllersPerModel)
				{
					intersection.AddList(supportedControllers);
				}
				var commonSupportedControllers = intersection.Elements.ToArray();
				AddControllersToList(commonSupportedControllers, currentSelection);
			}
		}

		private void SetSelectedController(string controller)
		{
			if (_selectedController != controller)
			{
				_selectedController = controller;
				ControllerChanged?.Invoke(_selectedController);
			}
		}

		public ICollection<IModel> SelectedDeviceModels
		{
			set
			{
				if (value.Count == 0)
				{
					DisplayAllControllers();
				}
				else
				{
					DisplaySupportedControllers(value);
				}
			}
		}

		private void UpdateControllerDisplay()
		{
			// This reapplies the current filter to the last displayed list and keeps the checked
			// item only if it still matches.
			var currentSelection = _controllerList.CheckedItems.Count > 0
				? _controllerList.CheckedItems[0].Text
				: null;
			_controllerList.Items.Clear();
			AddControllersToList(_currentlyDisplayedControllers, currentSelection);
		}

		private void AddControllersToList(string[] controllers, string currentSelection = null)
		{
			// The unfiltered array is stored so that later filter edits can rebuild from it.
			_currentlyDisplayedControllers = controllers;
			var itemToSelect = (ListViewItem) null;
			// The filter is lowercased once per rebuild and MatchesFilter lowercases each name, so
			// "Ab" matches "xaBc". A blank filter matches everything.
			_currentControllerFilter = _tbFilter.Text.ToLower();
			foreach (var ctrl in controllers)
			{
				if (MatchesFilter(ctrl))
				{
					var item = new ListViewItem(ctrl);
					_controllerList.Items.Add(item);
					if (ctrl == currentSelection)
					{
						itemToSelect = item;
					}
				}
			}

			if (itemToSelect != null)
			{
				itemToSelect.Checked = true;
			}
		}

		private bool MatchesFilter(string ctrl)
		{
			if (string.IsNullOrWhiteSpace(_currentControllerFilter))
			{
				return true;
			}

			return ctrl.ToLower().Contains(_currentControllerFilter);
		}

		public string SelectedController => _selectedController;
		
		public bool ControllersSupported => _controllersSupported;


		/// <summary>
		/// Clicking a row toggles its check mark and clears the highlight, so the check, not the
		/// selection, carries the choice.
		/// </summary>
		private void OnSelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (_controllerList.SelectedItems.Count == 1)
			{
				var item = _controllerList.SelectedItems[0];
				if (item.Selected)
				{
					item.Checked  = !item.Checked;
					item.Selected = false;
				}
			}
		}

		private void OnItemChecked(object sender, ItemCheckedEventArgs e)
		{
			var item = e.Item;
			if (item.Checked)
			{
				// Unchecking every other item keeps at most one controller checked.
				foreach(ListViewItem subitem in _controllerList.Items)
				{
					if (subitem != item)
					{
						subitem.Checked = false;
					}
				}
			}
			// SetSelectedController raises the event only when the name actually differs.
			SetSelectedController(item.Checked ? item.Text : null);
		}

		private void OnKeyUp(object sender, KeyEventArgs e)
		{
			// this is called whenever a key is pressed while the filter control had the focus.
			// So update the list of shown controllers according to the new content of the filter control
			UpdateControllerDisplay();
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Escape inside the filter box clears it and consumes the key. Elsewhere the key is
			// handled normally.
			if (keyData == Keys.Escape && _tbFilter.Focused)
			{
				_tbFilter.Text = "";
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}
	}
}
