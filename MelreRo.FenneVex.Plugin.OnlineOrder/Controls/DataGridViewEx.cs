/*
 * A DataGridView preset as a read-only, single-selection, full-row list with no row or column
 * headers, no user row edits or resizing, only horizontal grid lines and 36-pixel rows. The
 * constructor is its only member.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MelreRo.FenneVex.Plugin.OnlineOrder.Controls
{
    /// <summary>
    /// 订单列表：双缓冲、只读、整行选择、无边框，列头由窗体自己画
    /// </summary>
    public class DataGridViewEx : DataGridView
    {
        public DataGridViewEx()
        {
            this.DoubleBuffered = true;
            this.AllowUserToAddRows = false;
            this.AllowUserToDeleteRows = false;
            this.AllowUserToResizeRows = false;
            this.ReadOnly = true;
            this.RowHeadersVisible = false;
            // The order list draws its own header labels in pnlHeader, at the same widths as the
            // grid columns.
            this.ColumnHeadersVisible = false;
            this.MultiSelect = false;
            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.BorderStyle = BorderStyle.None;
            this.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            this.BackgroundColor = Color.White;
            this.GridColor = Color.FromArgb(230, 230, 230);
            this.RowTemplate.Height = 36;
        }
    }
}
