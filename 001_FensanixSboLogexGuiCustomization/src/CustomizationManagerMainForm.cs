/*
 * Lets a user browse, filter and edit stored UI customizations (per workflow, screen and control)
 * and the lines each one carries. When the form is shown it loads the start-up data, binds the
 * filter combos, prepares the grid's table and builds a tree whose nodes each hold the
 * customizations found beneath them. Any tree selection, filter change or edit refills the grid
 * through m_tvWorkflows_AfterSelect. The grid and the model objects are linked by a hidden Row Id
 * column keyed into m_custItems. The m_controlChange flag keeps programmatic combo and checkbox
 * changes from triggering extra refills.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Transactions;
using System.Windows.Forms;
using System.Xml.Serialization;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.Providers;

namespace Fensanix.Sbo.Logex.Gui.CustomizationManager
{
    /// <summary>
    /// Main form to handle and manage the customizations.
    /// </summary>
    public partial class CustomizationManagerMainForm : Form
    {
        /// <summary>
        /// Logger for this form; only the settings load and save paths write to it, and they log
        /// errors instead of raising them.
        /// </summary>
        private static readonly ILog s_log = LogProvider.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>The SBO connection string (if there is any)</summary>
        private string m_sboConnectionString;

        /// <summary>Workflow id (if passed)</summary>
        private string m_workflowId;
        /// <summary>Id of the screen (if passed)</summary>
        private string m_screenId;
        /// <summary>Id of the control (if passed)</summary>
        private string m_customControlId;

        /// <summary>
        /// Customizations and the selected items related to them in the data grid.
        /// </summary>
        private TordeniaDictionary<Customization, List<CustomizationItem>> m_selectedCustomizations;

        /// <summary>
        /// List of the screens appearing on the UI
        /// </summary>
        private List<string> m_Screens = new List<string>();
        /// <summary>
        /// List of the controls appearing on the UI
        /// </summary>
        private List<string> m_Controls = new List<string>();

        /// <summary>
        /// Data table to store the information from the customizations and prepared for data grid
        /// </summary>
        private DataTable m_dataTable;

        /// <summary>
        /// Helper column to know, wether the program flow is already reacting on a UI control change, or someting else changes the UI control.
        /// </summary>
        private bool m_controlChange;

        /// <summary>
        /// Dictionary storing the additional information about row Ids.
        /// </summary>
        private TordeniaDictionary<int, CustomizationAndItem> m_custItems = new TordeniaDictionary<int, CustomizationAndItem>();
        /// <summary>
        /// The running row number, will be credited to the CustomizationAndItem dictionary.
        /// </summary>
        private int m_rowid;

        /// <summary>
        /// The three optional ids are only read by BuildTreeView, which uses them to preselect the
        /// deepest matching tree node; null or empty leaves the root selected.
        /// </summary>
        public CustomizationManagerMainForm(string workflowId = null, string screenId = null, string customControlId = null)
        {
            InitializeComponent();
            m_workflowId = workflowId;
            m_screenId = screenId;
            m_customControlId = customControlId;
        }

        /// <summary>
        /// The order matters: the dictionary data must exist before GroupName and UserName are
        /// used, and the table must exist before BuildTreeView selects a node, because AfterSelect
        /// returns early while m_dataTable is null.
        /// </summary>
        private void CustomizationManagerMainForm_Shown(object sender, EventArgs e)
        {
            LoadSettings();
            LoadDictionaryData();
            InitalizeDataTableForDataGrid();
            BuildTreeView();
        }

        /// <summary>
        /// Persists window size and splitter position on every close, whatever the close reason.
        /// </summary>
        private void CustomizationManagerMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveSettings();
        }

        /// <summary>
        /// Each filter handler refills the grid only when the user made the change; code that sets
        /// several controls in a row raises m_controlChange first and refills once at the end.
        /// </summary>
        private void m_cmbScreen_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_controlChange)
            {
                m_tvWorkflows_AfterSelect(null, null);
            }
        }

        private void m_cmbControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_controlChange)
            {
                m_tvWorkflows_AfterSelect(null, null);
            }
        }

        private void m_cmbUserGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_controlChange)
            {
                // The user group and user filters exclude each other. The flag keeps the cleared
                // combo's handler from refilling the grid a second time. Cleared twice: under Mono
                // the first clear of a combo bound through DataSource falls back to item 0.
                m_controlChange = true;
                m_cmbUser.SelectedItem = null;
                m_cmbUser.SelectedItem = null;
                m_controlChange = false;
                m_tvWorkflows_AfterSelect(null, null);
            }
        }
        /// <summary>
        /// Mirror of the user group handler. Setting SelectedItem to null leaves the group combo at
        /// index -1, which EnabledByFilter treats the same as index 0: no group restriction.
        /// </summary>
        private void m_cmbUser_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_controlChange)
            {
                m_controlChange = true;
                m_cmbUserGroup.SelectedItem = null;
                m_controlChange = false;
                m_tvWorkflows_AfterSelect(null, null);
            }
        }
        private void m_cmbShowLines_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_controlChange)
            {
                m_tvWorkflows_AfterSelect(null, null);
            }
        }
        private void m_chbScreens_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_controlChange)
            {
                m_tvWorkflows_AfterSelect(null, null);
            }
        }
        private void m_chbControls_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_controlChange)
            {
                m_tvWorkflows_AfterSelect(null, null);
            }
        }
        private void m_chbUserQueries_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_controlChange)
            {
                m_tvWorkflows_AfterSelect(null, null);
            }
        }
        /// <summary>
        /// Only the Workflow column changes: FillDataTableFromCustomizations writes the full
        /// WorkflowId instead of WorkflowName while this box is checked.
        /// </summary>
        private void m_chbFullWorkflowId_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_controlChange)
            {
                m_tvWorkflows_AfterSelect(null, null);
            }
        }

        /// <summary>
        /// Fills the grid with the customizations of the selected tree node (or of its sub nodes)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_tvWorkflows_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Guards the calls that come in before InitalizeDataTableForDataGrid has run, such as
            // a selection change during start-up.
            if (m_dataTable == null)
            {
                return;
            }
            m_dataTable.Rows.Clear();
            // Workflow, screen and control nodes carry a list of every customization found at or
            // below them; the root node has no Tag, so its list is null.
            List<Customization> custList = (List<Customization>)m_tvWorkflows.SelectedNode.Tag;

            m_dgvCustData.SuspendLayout();

            if (custList != null)
            {
                // Counter 0 makes FillDataTableFromCustomizations restart the row ids and clear
                // m_custItems before adding rows.
                FillDataTableFromCustomizations(custList, 0);
            }
            else
            {
                // For the root, each top-level child's list is added in turn; only the first child
                // (counter 0) resets the row ids, so ids keep counting across children and stay
                // unique.
                int counter = 0;
                foreach (TreeNode subNode in m_tvWorkflows.SelectedNode.Nodes)
                {
                    FillDataTableFromCustomizations((List<Customization>)subNode.Tag, counter++);
                }
            }
            ResizeGridColumns();

            // After an edit, ExecuteOnSelectedLines recorded the touched customization items. Row
            // ids are renumbered by the refill, so rows are reselected by matching their
            // Customization and CustomizationItem objects instead. The record is used once and
            // then dropped.
            if (m_selectedCustomizations != null && m_selectedCustomizations.Count > 0)
            {
                foreach (DataGridViewRow row in m_dgvCustData.Rows)
                {
                    int id = (int)row.Cells[(int)ColumnIndex.RowId].Value;
                    row.Selected = m_custItems.ContainsKey(id)
                                    && m_selectedCustomizations.ContainsKey(m_custItems[id].Customization)
                                    && m_selectedCustomizations[m_custItems[id].Customization].Contains(m_custItems[id].CustomizationItem);
                }
                m_selectedCustomizations = null;
            }
            else
            {
                // Without such a record the refreshed grid starts with nothing selected.
                m_miUnselectAllLines_Click(null, null);
            }

            m_dgvCustData.ResumeLayout();
            m_dgvCustData.Refresh();
        }


        /// <summary>
        /// Shows the tree's context menu, which holds only Refresh, at the click point for right
        /// clicks.
        /// </summary>
        private void m_tvWorkflows_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                m_cMenuForTree.Show(m_tvWorkflows, e.Location);
            }
        }

        private void m_miSelectAllLines_Click(object sender, EventArgs e)
        {
            m_dgvCustData.SelectAll();
        }
        private void m_miUnselectAllLines_Click(object sender, EventArgs e)
        {
            // Also drops any pending reselection record, so the next refill does not restore an
            // old selection.
            m_dgvCustData.ClearSelection();
            m_selectedCustomizations = null;
        }

        private void m_miActivateSelectedLines_Click(object sender, EventArgs e)
        {
            ExecuteOnSelectedLines(LineOperation.Activate);
        }
        private void m_miInactivateSelectedLines_Click(object sender, EventArgs e)
        {
            ExecuteOnSelectedLines(LineOperation.Inactivate);
        }
        /// <summary>
        /// Builds the prompt from the selection size, e.g. 3 rows gives "Are you sure to delete the
        /// 3 selected lines?" and 1 row gives "Are you sure to delete the selected line?".
        /// </summary>
        private void m_miDeleteSelectedLines_Click(object sender, EventArgs e)
        {
            string countString = "";
            string s = "";

            if (m_dgvCustData.SelectedRows.Count > 1)
            {
                countString = string.Format(" {0}", m_dgvCustData.SelectedRows.Count);
                s = "s";
            }
            if (MessageBox.Show(string.Format("Are you sure to delete the{0} selected line{1}?", countString, s), "Delete operation",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ExecuteOnSelectedLines(LineOperation.Delete);
            }
        }
        private void m_miShowQuery_Click(object sender, EventArgs e)
        {
            // Reads the hidden Row Id of the first selected row and opens its item modally. The
            // menu entry is enabled in m_dgvCustData_CellMouseClick only when exactly one row with
            // a user query name is selected.
            ShowUserQueryForm f = new ShowUserQueryForm(m_custItems[(int)m_dgvCustData.SelectedRows[0].Cells[(int)ColumnIndex.RowId].Value].CustomizationItem);
            f.ShowDialog();
        }
        private void m_miRefresh_Click(object sender, EventArgs e)
        {
            // Reloads the customizations and rebuilds the tree, then refills the grid for whatever
            // node the rebuild selected.
            RefreshCustomiztaions();
            m_tvWorkflows_AfterSelect(null, null);
        }

        /// <summary>
        /// Every control is reset while the guard is raised, so none of their handlers refills the
        /// grid. Then the selection is cleared and a single refill follows. User group goes back to
        /// index 0, the value EnabledByFilter ignores.
        /// </summary>
        private void m_btnReset_Click(object sender, EventArgs e)
        {
            if (!m_controlChange)
            {
                m_controlChange = true;
                // The bound combos are cleared twice, as in m_cmbUserGroup_SelectedIndexChanged.
                m_cmbUser.SelectedItem = null;
                m_cmbUser.SelectedItem = null;
                m_cmbUserGroup.SelectedIndex = 0;
                m_cmbScreen.SelectedItem = null;
                m_cmbScreen.SelectedItem = null;
                m_cmbControl.SelectedItem = null;
                m_cmbControl.SelectedItem = null;
                m_cmbShowLines.SelectedIndex = 0;
                m_chbScreens.Checked = false;
                m_chbControls.Checked = false;
                m_chbUserQueries.Checked = false;
                m_chbFullWorkflowId.Checked = false;
                // An empty sort string returns the grid to the table's insertion order after the
                // user has sorted by a column header.
                m_dataTable.DefaultView.Sort = string.Empty;
                m_controlChange = false;
                m_miUnselectAllLines_Click(null, null);
                m_tvWorkflows_AfterSelect(null, null);
            }
        }

        /// <summary>
        /// Only right clicks on a real cell open the menu; header clicks have a negative row or
        /// column index. Each entry is enabled from the current selection count, e.g. Select All
        /// Lines is greyed out once every row is already selected.
        /// </summary>
        private void m_dgvCustData_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && e.ColumnIndex >= 0 && e.RowIndex >= 0)
            {
                m_miShowQuery.Enabled = m_dgvCustData.SelectedRows.Count == 1 && !string.IsNullOrEmpty(m_dgvCustData.SelectedRows[0].Cells[(int)ColumnIndex.UserQuery].Value.ToString());
                m_miActivateSelectedLines.Enabled = m_dgvCustData.SelectedRows.Count > 0;
                m_miInactivateSelectedLines.Enabled = m_dgvCustData.SelectedRows.Count > 0;
                m_miDeleteSelectedLines.Enabled = m_dgvCustData.SelectedRows.Count > 0;
                m_miSelectAllLines.Enabled = m_dgvCustData.SelectedRows.Count < m_dgvCustData.RowCount;
                m_miUnselectAllLines.Enabled = m_dgvCustData.SelectedRows.Count > 0;
                // e.X and e.Y are relative to the clicked cell, so the cell's display rectangle
                // origin is added to place the menu at the pointer within the grid.
                m_cMenuForGrid.Show(m_dgvCustData, new Point(m_dgvCustData.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false).X + e.X,
                                                             m_dgvCustData.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false).Y + e.Y));
            }
        }

        /// <summary>
        /// Only the Active checkbox column reacts. EndEdit commits the pending checkbox edit before
        /// the model's flag is toggled and saved, and the following refill redraws the row from the
        /// model.
        /// </summary>
        private void m_dgvCustData_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == (int)ColumnIndex.Active)
            {
                m_dgvCustData.EndEdit();
                ExecuteOnSelectedLines(LineOperation.ChangeActivity);
            }
        }
        /// <summary>
        /// Editing the Active checkbox is allowed only with exactly one selected row, so a click
        /// cannot toggle a line outside a multi-row selection.
        /// </summary>
        private void m_dgvCustData_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (m_dgvCustData.SelectedRows.Count != 1)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The different operations do be done on the selected customization lines.
        /// </summary>
        private enum LineOperation
        {
            Activate,
            Inactivate,
            /// <summary>
            /// Flips the Active flag of every selected line, used for the in-grid checkbox; unlike
            /// Activate and Inactivate it counts as a change even when nothing differs.
            /// </summary>
            ChangeActivity,
            Delete
        }
        /// <summary>
        /// Applies op to the model objects behind the selected rows, then saves, reloads after
        /// deletes, and refills the grid. The touched items are kept in m_selectedCustomizations so
        /// the refill can reselect them. Any exception, including a failed save, is shown in a
        /// message box and leaves the grid as it was.
        /// </summary>
        private void ExecuteOnSelectedLines(LineOperation op)
        {
            List<int> selectedRowIds = new List<int>();
            m_selectedCustomizations = new TordeniaDictionary<Customization, List<CustomizationItem>>();
            try
            {
                // Row ids are collected first because the model changes and the refill that
                // follows rebuild the grid rows.
                foreach (DataGridViewRow row in m_dgvCustData.SelectedRows)
                {
                    selectedRowIds.Add((int)row.Cells[(int)ColumnIndex.RowId].Value);
                }
                bool changeOccured = false;
                bool deleteOccured = false;
                foreach (int rowId in selectedRowIds)
                {
                    if (m_custItems.ContainsKey(rowId))
                    {
                        // Groups the selected items by their customization for the reselection
                        // done by m_tvWorkflows_AfterSelect.
                        if (!m_selectedCustomizations.ContainsKey(m_custItems[rowId].Customization))
                        {
                            m_selectedCustomizations.Add(m_custItems[rowId].Customization, new List<CustomizationItem>());
                        }
                        m_selectedCustomizations[m_custItems[rowId].Customization].Add(m_custItems[rowId].CustomizationItem);
                        switch (op)
                        {
                            case LineOperation.Activate:
                                // Activate and Inactivate only mark the customization as changed
                                // when the flag actually flips, so selecting already active lines
                                // and activating them causes no save.
                                if (!m_custItems[rowId].CustomizationItem.Active)
                                {
                                    m_custItems[rowId].CustomizationItem.Active = true;
                                    m_custItems[rowId].Customization.SetState(CustomizationState.Change);
                                    changeOccured = true;
                                }
                                break;
                            case LineOperation.Inactivate:
                                if (m_custItems[rowId].CustomizationItem.Active)
                                {
                                    m_custItems[rowId].CustomizationItem.Active = false;
                                    m_custItems[rowId].Customization.SetState(CustomizationState.Change);
                                    changeOccured = true;
                                }
                                break;
                            case LineOperation.ChangeActivity:
                                m_custItems[rowId].CustomizationItem.Active = !m_custItems[rowId].CustomizationItem.Active;
                                m_custItems[rowId].Customization.SetState(CustomizationState.Change);
                                changeOccured = true;
                                break;
                            case LineOperation.Delete:
                                // Deletion goes through the owning customization, which is why
                                // m_custItems keeps each item paired with its customization.
                                m_custItems[rowId].Customization.DeleteCustomizationItem(m_custItems[rowId].CustomizationItem);
                                changeOccured = true;
                                deleteOccured = true;
                                break;
                        }
                    }
                }
                // Mark the customizations to be deleted if they have not any items
                foreach (var kv in m_custItems)
                {
                    // A customization whose items are all in Deleted state is marked Deleted
                    // itself. Any is false on an empty item list, so a customization with no items
                    // is marked too. Only customizations reachable from the rows currently in the
                    // grid are checked.
                    if (kv.Value.Customization.CustomizationItems.Any(x => x.State != CustomizationState.Deleted))
                    {
                        continue;
                    }
                    kv.Value.Customization.SetState(CustomizationState.Deleted);
                    changeOccured = true;
                }

                if (changeOccured)
                {
                    // The save runs inside a transaction scope; Complete is only reached when the
                    // save returns normally, otherwise disposing the scope rolls the work back.
                    using (TransactionScope scope = TordeniaDbConnection.GetNewTransactionScope())
                    {
                        using (TordeniaDbConnection connection = TordeniaDbConnectionMgr.GI.GetOpenSboConnection())
                        {
                            TordeniaCustomizationProvider.SaveCustomizationsToDatabase(connection);
                        }
                        scope.Complete();
                    }
                    // After deletes, the data is reloaded and the tree rebuilt so removed nodes
                    // disappear; plain activity changes only need the grid refill.
                    if (deleteOccured)
                    {
                        RefreshCustomiztaions();
                    }
                    m_tvWorkflows_AfterSelect(null, null);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reloads the workflow customizations through the start-up provider and rebuilds the tree
        /// while the connection is still open.
        /// </summary>
        private void RefreshCustomiztaions()
        {
            using (TordeniaDbConnection connection = TordeniaDbConnectionMgr.GI.GetOpenSboConnection())
            {
                TordeniaStartUpProvider su = new TordeniaStartUpProvider(connection);
                su.SetWorkflowCustomizations();
                BuildTreeView();
            }
        }

        /// <summary>
        /// Sizes every column to its widest cell, header included; called after each refill so
        /// widths follow the new content.
        /// </summary>
        private void ResizeGridColumns()
        {
            for (int i = 0; i < m_dgvCustData.ColumnCount; i++)
            {
                m_dgvCustData.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            }
        }

        /// <summary>
        /// Fills up the lines of the datatable from the given customizations
        /// </summary>
        private void FillDataTableFromCustomizations(List<Customization> custList, int counter)
        {
            // A null or empty list adds no rows and, even for counter 0, leaves the row ids and
            // m_custItems untouched.
            if (custList != null && custList.Count > 0)
            {
                if (counter == 0)
                {
                    m_rowid = 0;
                    m_custItems.Clear();
                }
                foreach (Customization cust in custList)
                {
                    foreach (CustomizationItem citem in cust.CustomizationItems)
                    {
                        if (EnabledByFilter(cust, citem))
                        {
                            // The argument order must match the column order set in
                            // InitalizeDataTableForDataGrid and the ColumnIndex constants. Timeout
                            // shows only positive values, e.g. 30 becomes "30" while null or 0
                            // becomes an empty cell.
                            m_dataTable.Rows.Add(
                                m_chbFullWorkflowId.Checked ? cust.WorkflowId : cust.WorkflowName,
                                cust.ScreenId,
                                cust.ControlId,
                                citem.Active,
                                citem.Visible,
                                citem.DefaultButtonId,
                                citem.Timeout.HasValue && citem.Timeout > 0 ? citem.Timeout.ToString() : String.Empty,
                                citem.UserQueryName,
                                citem.UserQueryEventType,
                                GroupName(citem.UserGroupId),
                                UserName(citem.UserId),
                                m_rowid);
                            // The running id goes both into the hidden Row Id cell and into
                            // m_custItems, which is how grid rows lead back to their model
                            // objects.
                            m_custItems.Add(m_rowid, new CustomizationAndItem(cust, citem));
                            m_rowid++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether one line of a customization passes all current filters. An unselected
        /// combo (index -1) applies no restriction. The screen and control combos compare their
        /// text to the customization's ids, the user and group combos compare names resolved
        /// through StartUpValues.
        /// </summary>
        private bool EnabledByFilter(Customization cust, CustomizationItem citem)
        {
            if (m_cmbScreen.SelectedIndex >= 0 && m_cmbScreen.SelectedItem.ToString() != cust.ScreenId)
            {
                return false;
            }
            if (m_cmbControl.SelectedIndex >= 0 && m_cmbControl.SelectedItem.ToString() != cust.ControlId)
            {
                return false;
            }
            // The group filter starts at index 1: index 0 counts as no filter, and it is the value
            // LoadDictionaryData and the reset button leave selected. A line without a group is
            // excluded while a group is chosen.
            if (m_cmbUserGroup.SelectedIndex > 0)
            {
                if (!citem.UserGroupId.HasValue ||
                    m_cmbUserGroup.SelectedItem.ToString() != GroupName(citem.UserGroupId))
                {
                    return false;
                }
            }
            // The user filter applies from index 0, since the user combo is cleared to -1 rather
            // than parked on its first entry.
            if (m_cmbUser.SelectedIndex >= 0)
            {
                if (!citem.UserId.HasValue ||
                m_cmbUser.SelectedItem.ToString() != UserName(citem.UserId))
                {
                    return false;
                }
            }
            // Indices follow the Items order of m_cmbShowLines: 0 Everything, 1 All Active, 2 All
            // Inactive, 3 Active + Visible, 4 Active + Invisible.
            switch (m_cmbShowLines.SelectedIndex)
            {
                case 1: // All active
                    if (!citem.Active)
                    {
                        return false;
                    }
                    break;
                case 2: // All inactive
                    if (citem.Active)
                    {
                        return false;
                    }
                    break;
                case 3: // Active and visible
                    if (!citem.Active || !citem.Visible)
                    {
                        return false;
                    }
                    break;
                case 4: // Active and invisible
                    if (!citem.Active || citem.Visible)
                    {
                        return false;
                    }
                    break;
                default:
                    break;
            }

            // With any type box checked, a line passes if it fits at least one checked type:
            // screen lines have no ControlId and no user query, control lines have a ControlId and
            // no query, user query lines have a UserQueryId. E.g. Screens and User Queries
            // checked, a line with ControlId and no query fails all three tests and is dropped.
            if (m_chbScreens.Checked || m_chbControls.Checked || m_chbUserQueries.Checked)
            {
                if (!m_chbScreens.Checked || !string.IsNullOrEmpty(cust.ControlId) || citem.UserQueryId.HasValue)
                {
                    if (!m_chbControls.Checked || string.IsNullOrEmpty(cust.ControlId) || citem.UserQueryId.HasValue)
                    {
                        if (!m_chbUserQueries.Checked || !citem.UserQueryId.HasValue)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns null when the id is missing or unknown, which leaves the grid's User Group cell
        /// empty.
        /// </summary>
        private string GroupName(int? userGroupId)
        {
            if (!userGroupId.HasValue || !StartUpValues.UserGroups.ContainsKey(userGroupId.Value))
            {
                return null;
            }
            return StartUpValues.UserGroups[userGroupId.Value];
        }
        /// <summary>
        /// Same lookup for users, returning the user code; null for a missing or unknown id.
        /// </summary>
        private string UserName(int? userId)
        {
            if (!userId.HasValue || !StartUpValues.Users.ContainsKey(userId.Value))
            {
                return null;
            }
            return StartUpValues.Users[userId.Value].UserCode;
        }

        #region Standard framework code that can be reused

        /// <summary>
        /// Loads the form size from xml
        /// </summary>
        private void LoadSettings()
        {
            // A missing or unreadable settings file is only logged, and the form keeps its
            // designer size and splitter position.
            XmlSerializer serializer = new XmlSerializer(typeof(CustomizationManagerFormSettings));
            try
            {
                using (var fileStream = new FileStream(FormSettingsFileName, FileMode.Open, FileAccess.Read))
                {
                    CustomizationManagerFormSettings setting = (CustomizationManagerFormSettings)serializer.Deserialize(fileStream);
                    // The size is stored as a Point because that is the type of FormSize, and it
                    // is converted back here.
                    this.Size = new Size(setting.FormSize);
                    m_splitContainer.SplitterDistance = setting.SplitterDistance;
                }
            }
            catch (Exception ex)
            {
                s_log.Error("XML setting file Load Error: ", ex);
            }
        }

        /// <summary>
        /// Saves the form size to xml
        /// </summary>
        private void SaveSettings()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(CustomizationManagerFormSettings));
            try
            {
                CustomizationManagerFormSettings setting = new CustomizationManagerFormSettings();
                // The Size is stored as a Point, the type LoadSettings converts back from.
                setting.FormSize = new Point(this.Size);
                setting.SplitterDistance = m_splitContainer.SplitterDistance;
                using (TextWriter textWriter = new StreamWriter(FormSettingsFileName))
                {
                    serializer.Serialize(textWriter, setting);
                }
            }
            catch (Exception ex)
            {
                s_log.Error("XML setting file Save Error: ", ex);
            }
        }

        private string FormSettingsFileName
        {
            get
            {
                // Builds the path under the APPDATA folder and creates both directory levels on
                // demand, so every read and write of the settings can assume the folder exists.
                string appDataPath = Path.Combine(Environment.GetEnvironmentVariable("APPDATA"), "RalroNix");
                string elderixPath = Path.Combine(appDataPath, "WMS_CustomizationManager");
                if (!Directory.Exists(appDataPath))
                {
                    Directory.CreateDirectory(appDataPath);
                }
                if (!Directory.Exists(elderixPath))
                {
                    Directory.CreateDirectory(elderixPath);
                }
                return Path.Combine(elderixPath, "FormSettings.xml");
            }
        }

        #endregion Standard framework code that can be reused

        /// <summary>
        /// Runs the start-up provider to fill StartUpValues, then binds the user and group combos
        /// from it. A start-up failure is only reported, and the combos are still bound to whatever
        /// StartUpValues holds.
        /// </summary>
        private void LoadDictionaryData()
        {
            try
            {
                using (TordeniaDbConnection connection = TordeniaDbConnectionMgr.GI.GetOpenSboConnection())
                {

                    TordeniaStartUpProvider su = new TordeniaStartUpProvider(connection);
                    su.PerformStartupTasks();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The guard stops the binding and the clearing below from refilling the grid before
            // the table and the tree exist.
            m_controlChange = true;
            m_cmbUserGroup.DataSource = StartUpValues.UserGroups.Values.ToList();
            m_cmbUser.DataSource = StartUpValues.Users.Values.Select(x => x.UserCode).ToList();
            // The user combo is cleared so no user filter applies at start; the group combo is
            // not, because its index 0 already means no filter.
            m_cmbUser.SelectedItem = null;
            m_cmbShowLines.SelectedIndex = 0;
            m_controlChange = false;
        }

        /// <summary>
        /// Builds the table behind the grid; only Active and Visible are bool and Row Id is int, so
        /// the grid shows checkboxes for the first two.
        /// </summary>
        private void InitalizeDataTableForDataGrid()
        {
            m_dataTable = new DataTable();
            m_dataTable.Columns.Add("Workflow");
            m_dataTable.Columns.Add("Screen");
            m_dataTable.Columns.Add("Control");
            m_dataTable.Columns.Add("Active", typeof(bool));
            m_dataTable.Columns.Add("Visible", typeof(bool));
            m_dataTable.Columns.Add("Default Button");
            m_dataTable.Columns.Add("Timeout");
            m_dataTable.Columns.Add("User Query Name");
            m_dataTable.Columns.Add("User Query Event Type");
            m_dataTable.Columns.Add("User Group");
            m_dataTable.Columns.Add("User");
            // Row Id is the key into m_custItems and has to stay the last column to match
            // ColumnIndex.RowId.
            m_dataTable.Columns.Add("Row Id", typeof(int));

            m_dgvCustData.DataSource = m_dataTable;

            m_dgvCustData.Columns[(int)ColumnIndex.Active].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            m_dgvCustData.Columns[(int)ColumnIndex.Visible].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            m_dgvCustData.Columns[(int)ColumnIndex.Timeout].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // Row Id stays in the table but is hidden from the user.
            m_dgvCustData.Columns[(int)ColumnIndex.RowId].Visible = false;
            // Only the Active column stays editable; its edits are then handled by
            // m_dgvCustData_CellContentClick.
            for (int i = (int)ColumnIndex.Workflow; i <= (int)ColumnIndex.LastColumn; i++)
            {
                m_dgvCustData.Columns[i].ReadOnly = (i != (int)ColumnIndex.Active);
            }
        }

        /// <summary>
        /// Column positions in m_dataTable; they must follow the order of the Columns.Add calls and
        /// of the Rows.Add arguments in FillDataTableFromCustomizations.
        /// </summary>
        private static class ColumnIndex
        {
            public const int Workflow = 0;
            public const int Screen = 1;
            public const int Control = 2;
            public const int Active = 3;
            public const int Visible = 4;
            public const int DefaultButton = 5;
            public const int Timeout = 6;
            public const int UserQuery = 7;
            public const int UserQueryEventType = 8;
            public const int UserGroup = 9;
            public const int User = 10;
            public const int RowId = 11;
            public const int LastColumn = 11;
        }

        /// <summary>
        /// Rebuilds the tree from StartUpValues.Customizations and refreshes the screen and control
        /// filter lists. Each customization is placed under its workflow path, then its screen,
        /// then its control. Each node on that path gets the customization in its Tag list, so
        /// selecting a node shows everything beneath it.
        /// </summary>
        private void BuildTreeView()
        {
            m_tvWorkflows.Nodes.Clear();
            // The root gets no Tag, which tells m_tvWorkflows_AfterSelect to gather the lists of
            // its child nodes.
            var rootNode = m_tvWorkflows.Nodes.Add("All Components");
            rootNode.ToolTipText = "Shows the whole structure";
            rootNode.ImageIndex = (int)TreeNodeImages.All;

            TreeNode workflowToActivate = rootNode;

            foreach (Customization cust in StartUpValues.Customizations)
            {
                // A customization with no items gets no node and is marked Deleted.
                if (cust.CustomizationItems.Count == 0)
                {
                    cust.SetState(CustomizationState.Deleted);
                    continue;
                }
                // The workflow id is split on '|' into nested nodes, e.g. "A|B" with screen "S"
                // and control "BtnOk" gives All Components > A > B > S > BtnOk, reusing nodes
                // whose text already matches.
                string[] ss = cust.WorkflowId.Split('|');
                TreeNode parentNode = rootNode;
                int counter = 0;
                foreach (string s in ss)
                {
                    bool foundInSubNodes = false;
                    foreach (TreeNode subNode in parentNode.Nodes)
                    {
                        if (subNode.Text == s)
                        {
                            foundInSubNodes = true;
                            parentNode = subNode;
                            break;
                        }
                    }
                    if (!foundInSubNodes)
                    {
                        parentNode = parentNode.Nodes.Add(s);
                        parentNode.Tag = new List<Customization>();
                        parentNode.ImageIndex = (int)TreeNodeImages.Workflow;
                    }
                    // A matching workflow id sets counter to 1, whatever the number of its
                    // segments. The screen level moves on only at counter 1 and the control level
                    // only at counter 2, so a deeper level is preselected only when the level above
                    // matched. A deeper node chosen for an earlier customization of the workflow is
                    // kept, so the customizations' order does not matter.
                    if (!string.IsNullOrEmpty(m_workflowId) && m_workflowId == cust.WorkflowId)
                    {
                        workflowToActivate = workflowToActivate.Level > parentNode.Level ? workflowToActivate : parentNode;
                        counter = 1;
                    }
                    // Added to every workflow segment node on the way down, not only the deepest
                    // one.
                    AddCustomizationToNodeTagList((List<Customization>)parentNode.Tag, cust);
                }
                // The screen and control ids also feed m_Screens and m_Controls, which keep each
                // id only once and later become the filter combos' items.
                if (!string.IsNullOrEmpty(cust.ScreenId))
                {
                    if (!m_Screens.Contains(cust.ScreenId))
                    {
                        m_Screens.Add(cust.ScreenId);
                    }
                    bool foundInSubNodes = false;
                    foreach (TreeNode subNode in parentNode.Nodes)
                    {
                        if (subNode.Text == cust.ScreenId)
                        {
                            foundInSubNodes = true;
                            parentNode = subNode;
                            break;
                        }
                    }
                    if (!foundInSubNodes)
                    {
                        parentNode = parentNode.Nodes.Add(cust.ScreenId);
                        parentNode.Tag = new List<Customization>();
                        parentNode.ImageIndex = (int)TreeNodeImages.Screen;
                    }
                    if (counter == 1 && !string.IsNullOrEmpty(m_screenId) && m_screenId == cust.ScreenId)
                    {
                        workflowToActivate = workflowToActivate.Level > parentNode.Level ? workflowToActivate : parentNode;
                        counter++;
                    }
                    AddCustomizationToNodeTagList((List<Customization>)parentNode.Tag, cust);
                    if (!string.IsNullOrEmpty(cust.ControlId))
                    {
                        if (!m_Controls.Contains(cust.ControlId))
                        {
                            m_Controls.Add(cust.ControlId);
                        }
                        foundInSubNodes = false;
                        foreach (TreeNode subNode in parentNode.Nodes)
                        {
                            if (subNode.Text == cust.ControlId)
                            {
                                foundInSubNodes = true;
                                parentNode = subNode;
                                break;
                            }
                        }
                        if (!foundInSubNodes)
                        {
                            parentNode = parentNode.Nodes.Add(cust.ControlId);
                            parentNode.Tag = new List<Customization>();
                            // Control ids containing "BUTTON" in any letter case get the button
                            // icon, all others the text icon.
                            parentNode.ImageIndex = cust.ControlId.ToUpper().Contains("BUTTON") ? (int)TreeNodeImages.Button : (int)TreeNodeImages.Text;
                        }
                        if (counter == 2 && !string.IsNullOrEmpty(m_customControlId) && m_customControlId == cust.ControlId)
                        {
                            workflowToActivate = parentNode;
                            counter++;
                        }
                        AddCustomizationToNodeTagList((List<Customization>)parentNode.Tag, cust);
                    }
                }
            }

            // Setting SelectedNode raises AfterSelect, which fills the grid for the preselected
            // node.
            m_tvWorkflows.ExpandAll();
            m_tvWorkflows.SelectedNode = workflowToActivate;

            // The combos get new lists from ToList and are cleared under the guard, so neither
            // binding nor clearing triggers another refill.
            m_controlChange = true;
            m_cmbScreen.DataSource = m_Screens.ToList();
            m_cmbScreen.SelectedItem = null;
            m_cmbControl.DataSource = m_Controls.ToList();
            m_cmbControl.SelectedItem = null;
            m_controlChange = false;
        }

        #region Helpers
        /// <summary>
        /// Pairs a grid line's item with its owning customization, so edits can change the item and
        /// mark or delete through the customization.
        /// </summary>
        private class CustomizationAndItem
        {
            public Customization Customization { get; private set; }
            public CustomizationItem CustomizationItem { get; private set; }

            public CustomizationAndItem(Customization cust, CustomizationItem citem)
            {
                this.Customization = cust;
                this.CustomizationItem = citem;
            }

        }

        /// <summary>
        /// Member order matches the image indices in m_treeViewImageList (Pointer.png at 0 up to
        /// All.png at 5).
        /// </summary>
        private enum TreeNodeImages
        {
            Pointer,
            Workflow,
            Screen,
            Button,
            Text,
            All
        }

        /// <summary>
        /// Keeps each node's list free of duplicates, so the same customization's lines are never
        /// listed twice for that node.
        /// </summary>
        private void AddCustomizationToNodeTagList(List<Customization> nodeTagList, Customization cust)
        {
            if (!nodeTagList.Contains(cust))
            {
                nodeTagList.Add(cust);
            }
        }
        #endregion Helpers
    }
}
