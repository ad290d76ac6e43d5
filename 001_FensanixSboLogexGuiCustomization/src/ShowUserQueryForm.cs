/*
 * Displays one customization item's user query read-only, titled with the item's query name and
 * id; the text is loaded when the form is first shown, and the checkbox toggles line wrapping.
 */
using System;
using System.Windows.Forms;

using Fensanix.Foundation.Data.Sbo.DataObjects;

namespace Fensanix.Sbo.Logex.Gui.CustomizationManager
{
    public partial class ShowUserQueryForm : Form
    {
        private CustomizationItem m_custItem;

        public ShowUserQueryForm(CustomizationItem citem)
        {
            this.InitializeComponent();
            m_custItem = citem;
        }

        /// <summary>
        /// Reads the item stored by the constructor, so the title "name (id)" and the text appear
        /// only once the form is displayed.
        /// </summary>
        private void ShowUserQueryForm_Shown(object sender, System.EventArgs e)
        {
            this.Text = string.Format("{0} ({1})", m_custItem.UserQueryName, m_custItem.UserQueryId);
            m_txtUserQuery.Text = m_custItem.UserQuery;

            // always init as false
            m_txtUserQuery.WordWrap = false;
            // Setting Checked to false raises CheckedChanged only if it was true, so WordWrap is
            // also set directly above.
            m_chbWordWrap.Checked = false;
        }

        private void m_btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void m_chbWrapLines_CheckedChanged(object sender, EventArgs e)
        {
            m_txtUserQuery.WordWrap = m_chbWordWrap.Checked;
        }
    }
}
